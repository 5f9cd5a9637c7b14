/*
 * Builds paged GraphQL listings of fashion contents for one structure id, with like and comment
 * data and text, HTML with CSS, image and video fields. Instances come only from the three factory
 * methods. Each factory reads a structure id from the Fashion configuration section and fixes the
 * page size at 10. Paging is driven from outside: the caller passes an absolute offset to Next
 * before Variables is read again.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionDetailsPaginatedRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public int Count { get; set; }
        public int Offset { get; set; }

        public override string Query =>
            @"query ($count: Int!, $offset: Int!, $structureId: String!) {   
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {      
                              id
                              publishDate
                              allowsLikes
                              allowsComments
                              iLike
                              countLikes
                              countComments
                              contentVersionScope {
                                id
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldHtml {
                                    path
                                    value
                                    css
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        id
                                        url
                                        path
                                        mediaVersions {
                                          diskstore
                                          mimetype
                                          version
                                          createDate
                                        }
                                      }
                                      ... on Video {
                                        id
                                        url
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// count and offset are sent as strings. With the factories' count of 10, Next(20) yields
        /// offset "20", which is the third page.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count.ToString(),
            offset = Offset.ToString(),
        };

        /// <summary>
        /// Private, so construction goes through the factories. The offset starts at 0.
        /// </summary>
        private FashionDetailsPaginatedRequest(string structureId, int count)
        {
            Count = count;
            StructureId = structureId;
            Offset = 0;
        }

        /// <summary>
        /// Sets the offset rather than adding to it, so the caller owns the arithmetic. Calling
        /// Next(30) after Next(10) skips a page of 10.
        /// </summary>
        public void Next(int offset)
        {
            Offset = offset;
        }

        /// <summary>
        /// Reads the hashtagStructureId setting on each call. A configuration change therefore
        /// affects later instances but not existing ones.
        /// </summary>
        public static FashionDetailsPaginatedRequest CreateForTrend() =>
            new FashionDetailsPaginatedRequest(ConfigurationFacade.Configuration.Fashion["hashtagStructureId"].ToString(), 10);

        /// <summary>
        /// Works like CreateForTrend, using the iconStructureId setting.
        /// </summary>
        public static FashionDetailsPaginatedRequest CreateForIcon() =>
            new FashionDetailsPaginatedRequest(ConfigurationFacade.Configuration.Fashion["iconStructureId"].ToString(), 10);

        /// <summary>
        /// Works like CreateForTrend, using the newsStructureId setting.
        /// </summary>
        public static FashionDetailsPaginatedRequest CreateForNews() =>
            new FashionDetailsPaginatedRequest(ConfigurationFacade.Configuration.Fashion["newsStructureId"].ToString(), 10);
    }
}
