/*
 * Builds a paged GraphQL contents request for posts, standard and commercial, that carry a given
 * tag. The constructor reads both structure ids from the ZDT configuration, fixes Count at 20,
 * starts Offset at 0 and puts the tag into a one-item list. Variables sends these values each time
 * it is read, and IncrementPage moves to the next page.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;


namespace Brarovo.Solrivik.Service.Request
{

    public class ZDTPostsByHashTagRequest : GraphQLRequest
    {

        /// <summary>
        /// Post and commercial post structure ids, in that order.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Public setter, so a caller may replace the single tag with several ids after
        /// construction; the list goes straight into $tagIds.
        /// </summary>
        public List<string> TagIds { get; set; }

        /// <summary>
        /// No defaultLanguage, createDate or comments are requested, and content fields come
        /// without __typename, though media entries still carry it.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $tagIds: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureListId: $structureListId, tagIds: $tagIds}) {
                            nodes {
                              id
                              structureId
                              author {
                                id
                                username
                                firstName
                                photoMedia {
                                  id
                                  url
                                }
                              }
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
                              iFavourite
                              tags {
                                id
                                name
                              }
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldHtml {
                                    path
                                    value
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      __typename
                                      ... on Image {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Video {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Document {
                                        id
                                        path
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                    }
                                  }
                                  ... on ContentFieldGroup {
                                    path
                                    contentFields {
                                      ... on ContentFieldText {
                                        path
                                        value
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// Rebuilt on each read, so changes to TagIds or Offset reach the next request.
        /// </summary>
        public override object Variables => new { structureListId = StructureListId, count = Count, offset = Offset, tagIds = TagIds };

        /// <summary>
        /// tagId is wrapped in a one-item list; a null tagId still gives a list holding one null
        /// entry.
        /// </summary>
        public ZDTPostsByHashTagRequest(string tagId)
        {
            StructureListId = new[] { ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString(), ConfigurationFacade.Configuration.ZDT["postCommercialStructureId"].ToString() };
            Count = 20;
            Offset = 0;
            TagIds = new List<string> { tagId };
        }

        /// <summary>
        /// One page forward: Offset 0 becomes 20, then 40.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }

    }
}
