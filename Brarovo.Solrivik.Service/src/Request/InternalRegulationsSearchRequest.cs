/*
 * Builds a full-text content search as a GraphQL query string. The search is limited to the
 * configured document structure and the configured normative category, and is sorted by newest
 * publish date. The constructor puts the filter into SubQuery, which Variables sends as $query. It
 * appends a quoted terms clause when search text is given. Paging starts at offset 0 with 20
 * results, and IncrementPage moves forward one page at a time.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class InternalRegulationsSearchRequest : GraphQLRequest
    {
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// All three variables are declared nullable here (Int, not Int!), unlike the structured
        /// content listings. Media nodes report __typename, and Document also returns its path.
        /// </summary>
        public override string Query => @"query ($count: Int, $offset: Int, $query: String) {
                          contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort:{field:PUBLISH_DATE, sortType:DESC }) {
                            nodes {
                              id
                              categories{
                                id
                                name
                                parentId
                              }
                              tags {
                                id
                                name
                              }
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    value
                                    path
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
                                }
                              }
                            }
                          }
                        }
                        ";

        public override object Variables => new { count = Count, offset = Offset, query = SubQuery };

        public InternalRegulationsSearchRequest(string terms)
        {
            // The braces around "structureId" and "categoryId" only interpolate those literal
            // words. The result has the form (structureId: '…' AND categoryId: '…'). The
            // configuration values are inserted without escaping.
            SubQuery = $"({"structureId"}: '{ConfigurationFacade.Configuration.InetWeb["documentStructureId"]}' AND " + $"{"categoryId"}: '{ConfigurationFacade.Configuration.InetWeb["normativeCategoryId"]}')";

            // With no search text, the query lists every item matching the structure and category
            // filter.
            if (terms.IsNotNullOrEmpty())
            {
                // Adds the escaped terms inside single quotes. For the input O'Neil the clause
                // becomes terms: 'O\'Neil', so the quote does not end the value early.
                SubQuery += $" AND terms: '{EscapeQuotedValue(terms)}'";
            }

            // Fixed at 20 results per page, unlike the journal search, which takes its page size
            // from GenericUtils.
            Count = 20;
            Offset = 0;
        }

        public void IncrementPage()
        {
            // Offset goes 0, 20, 40 and so on, one call per page.
            Offset += Count;
        }

        /// <summary>
        /// Backslashes are doubled first and quotes are escaped second. In the reverse order, the
        /// backslash added before a quote would itself be doubled. For example, a\b' gives a\\b\'.
        /// </summary>
        private static string EscapeQuotedValue(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
