/*
 * Builds a paged GraphQL advanced search whose query string comes from the caller. It returns
 * nodes with like and comment counts, the current user's like flag, and text, HTML with CSS, image
 * size and video fields. The constructor sets the first page. IncrementPage moves forward by
 * Count, and Reset returns to offset 0 with a fresh page size. Variables reflects the current
 * state each time it is read.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionAdvanceRequest : GraphQLRequest
    {
        public int Count { get; set; }

        public int Offset { get; set; }

        /// <summary>
        /// Passed unchanged to the server's query argument. It is not parsed or checked here.
        /// </summary>
        public string AdvanceQuery { get; set; }

        public override string Query =>
            @"query ($count: Int!, $offset: Int!, $advanceQuery: String!) {
                          contentsAdvancedSearch(count: $count, offset: $offset, query :$advanceQuery) {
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
        /// Numbers are sent as text, so Offset 40 becomes "40".
        /// </summary>
        public override object Variables => new
        {
            count = Count.ToString(),
            offset = Offset.ToString(),
            advanceQuery = AdvanceQuery
        };

        public FashionAdvanceRequest(string _advanceQuery)
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            AdvanceQuery = _advanceQuery;
        }

        /// <summary>
        /// Keeps AdvanceQuery, so the same search restarts from the first page.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// With a page size of 10, offsets go 0, 10, 20. Count is publicly settable, so a caller
        /// that changes it also changes the step.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
