/*
 * Runs an advanced content search, newest first. The filter is a query string assembled in the
 * constructor from up to two structure ids and an optional search text. The string is built once.
 * After that only the page window changes: the size comes from `GenericUtils.GetPageSize`, and
 * `IncrementPage` moves the offset. User text is escaped before being placed inside single quotes,
 * so quotes and backslashes in it keep their literal meaning.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsArticleSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// The filter expression sent as `$query`. It is fixed after construction because only the
        /// constructor assigns it.
        /// </summary>
        public string SubQuery { get; private set; }

        public int Count { get; private set; }

        public int Offset { get; private set; }

        /// <summary>
        /// All three variables are nullable in this query. Results are sorted by `PUBLISH_DATE` in
        /// `DESC` order, so the first page holds the newest matches.
        /// </summary>
        public override string Query => @"query ($count: Int, $offset: Int, $query: String) {
	                      contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort: {field: PUBLISH_DATE, sortType: DESC}) {
                            nodes {
                              id
                              structureId
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
                              iFavourite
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
                                  ... on ContentFieldGroup {
                                    path
                                    contentFields {
                                      ... on ContentFieldMedia {
                                        path
                                        media {
                                          ... on Image {
                                            id
                                            url
                                            width
                                            height
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                          ... on Video {
                                            id
                                            url
                                            width
                                            height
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
                            }
                          }
                        }";

        /// <summary>
        /// `count` and `offset` are sent as numbers here. The filter goes through as the single
        /// string `query`.
        /// </summary>
        public override object Variables => new { count = Count, offset = Offset, query = SubQuery };

        /// <summary>
        /// Builds the filter as an OR of the non-empty structure ids, then ANDs the search text
        /// when one is given. For example, "A", "B" and "x" give `((structureId: 'A') OR
        /// (structureId: 'B')) AND terms: 'x'`. With only "A" and no text, the result is
        /// `((structureId: 'A'))`. With both ids empty, the group is just `()`.
        /// </summary>
        public LogisticsArticleSearchRequest(string searchInpunt, string structureId, string contentPillStructureId)
        {
            var queryParams = new List<string>();
            if(!string.IsNullOrEmpty(structureId))
            {
                queryParams.Add($"(structureId: '{EscapeLiteral(structureId)}')");
            }

            if (!string.IsNullOrEmpty(contentPillStructureId))
            {
                queryParams.Add($"(structureId: '{EscapeLiteral(contentPillStructureId)}')");
            }

            SubQuery = "(" + string.Join(" OR ", queryParams) + ")";

            // The terms clause is added only when `IsNotNullOrEmpty` accepts the search text.
            // Otherwise the filter is the structure group alone.
            if (searchInpunt.IsNotNullOrEmpty())
            {
                SubQuery += " AND " + $"terms: '{EscapeLiteral(searchInpunt)}'";
            }

            // The page size is taken once, at construction. Later changes to the configured size
            // do not affect this instance.
            Count = GenericUtils.GetPageSize();

            Offset = 0;
        }

        /// <summary>
        /// Adds `Count` to `Offset` to move to the next page. The filter stays the same.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }

        /// <summary>
        /// Escapes a value for a single-quoted literal. Backslashes are doubled first, then each
        /// quote gets a backslash. For example, `O'B\x` becomes `O\'B\\x`. Reversing the order
        /// would double the backslashes just added before quotes and break the escaping.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
