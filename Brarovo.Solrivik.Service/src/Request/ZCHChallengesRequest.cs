/*
 * Builds a paged GraphQL query for the contents of one structure, optionally narrowed by a search
 * term that is passed as the terms filter. The page size comes from GenericUtils.GetPageSize at
 * construction and the offset starts at 0. IncrementPage moves to the next page. No member moves
 * the window back, so a new search or a restart needs a new instance.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHChallengesRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string SearchTerm { get; }

        /// <summary>
        /// $searchTerm is the only optional variable, so the default null for searchTerm is
        /// accepted. The selection on each node is the same as the one ZCHChallengeRequest uses for
        /// a single content.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!, $searchTerm: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, terms: $searchTerm}) {
                            nodes {
                              id
                              author {
                                    id
                                    username
                                    firstName
                                    photoMedia
                                    {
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
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        url
                                        width
                                        height
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        public override object Variables
        {
            get
            {
                // count and offset are sent here as int values, not as strings.
                return new
                {
                    structureId = StructureId,
                    searchTerm = SearchTerm,
                    count = Count,
                    offset = Offset
                };
            }
        }

        public ZCHChallengesRequest(string structureId, string searchTerm=null)
        {
            StructureId = structureId;
            // The size is read once, so a later change in what GetPageSize returns does not resize
            // this request.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            SearchTerm = searchTerm;
        }
        public void IncrementPage()
        {
            // Say the page size is 20: the offsets then run 0, 20, 40.
            Offset = Offset + Count;
        }
    }
}
