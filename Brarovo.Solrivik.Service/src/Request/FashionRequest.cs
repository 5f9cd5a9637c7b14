/*
 * Builds paged GraphQL listings of fashion contents for a structure id given by the caller. It
 * returns like and comment data plus text, HTML with CSS, sized images and videos. Paging state
 * lives in Count and Offset: the constructor and Reset put it at the first page with the
 * configured page size, and IncrementPage steps forward. Variables reflects that state each time
 * it is read.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public int Count { get; set; }

        public int Offset { get; set; }

        /// <summary>
        /// Images here carry width and height rather than media versions.
        /// </summary>
        public override string Query =>
           @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              structureId
                              publishDate
                              countLikes
                              countComments
                              iLike
                              allowsComments
                              allowsLikes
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
                                        width
                                        height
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
        /// Offset is sent as text. After two IncrementPage calls with a page size of 15, it goes
        /// out as "30".
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count.ToString(),
            offset = Offset.ToString(),
        };

        public FashionRequest(string _structureId)
        {
            StructureId = _structureId;
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// Keeps StructureId; only the paging state returns to the start.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// Adds the current Count, so pages stay contiguous only while Count is unchanged.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
