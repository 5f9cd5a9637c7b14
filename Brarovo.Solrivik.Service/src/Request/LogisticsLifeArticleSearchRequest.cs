/*
 * Searches logistics life articles within one structure. The search can be narrowed by an optional
 * category and an optional search term, and results come one page at a time. All filters are fixed
 * at construction. Only `Offset` changes afterwards, through `IncrementPage`. The page size comes
 * from `GenericUtils.GetPageSize` when the request is created. A public single-slot `Lock` lets
 * callers keep paging on one instance from overlapping.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Threading;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLifeArticleSearchRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string CategoryId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string SearchTerm { get; private set; }
        /// <summary>
        /// One slot, so only one holder at a time. This class never takes or releases it itself, so
        /// callers must wrap each load-and-advance step in their own wait and release.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// `$structureId` is required, while `$categoryId` and `$searchTerm` may be null. The
        /// search term is passed as `terms` inside `searchTerms`, not built into a query string.
        /// Media is read only at the top level, as image or video.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryId: String, $searchTerm: String) {
                              contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, categoryId: $categoryId, terms: $searchTerm}) {
                                nodes {
                                  id
                                  publishDate
                                  allowsLikes
                                  countLikes
                                  countComments
                                  allowsComments
                                  iLike
                                  categories{
                                    name
                                  }
                                  contentVersionScope {
                                    title
                                    contentFields {
                                      ... on ContentFieldText {
                                        path
                                        value
                                      }
                                      ... on ContentFieldSelector {
                                        path
                                        selectedOptions
                                      }
                                      ... on ContentFieldMedia {
                                        path
                                        media {
                                          ... on Image {
                                            url
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                          ... on Video {
                                            url
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }";

        /// <summary>
        /// `count` and `offset` are sent as numbers. A null category or search term is sent as null
        /// rather than left out.
        /// </summary>
        public override object Variables => new { structureId = StructureId, categoryId = CategoryId, searchTerm = SearchTerm, count = Count, offset = Offset };

        /// <summary>
        /// `searchInpunt` is stored unchanged as `SearchTerm`, with no trimming or escaping,
        /// because it travels as a GraphQL variable.
        /// </summary>
        public LogisticsLifeArticleSearchRequest(string structureId, string categoryId = null, string searchInpunt = null)
        {
            StructureId = structureId;
            CategoryId = categoryId;
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            SearchTerm = searchInpunt;
        }

        /// <summary>
        /// Adds `Count` to `Offset`, keeping every filter unchanged.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
