/*
 * Builds a paged full-text search over journal articles of either configured structure, the
 * component article structure or the article structure, sorted by newest publish date. The
 * constructor writes the filter into SubQuery, which Variables sends as $query. It appends an
 * escaped terms clause when search text is given. The page size comes from
 * GenericUtils.GetPageSize, and IncrementPage steps through the pages.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalArticleSearchRequest : GraphQLRequest
    {
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Nodes return structureId, so a caller can tell which of the two structures each result
        /// came from. Media selects Image and Video only.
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
                                }
                              }
                            }
                          }
                        }";

        public override object Variables => new { count = Count, offset = Offset, query = SubQuery };

        public JournalArticleSearchRequest(string searchInpunt)
        {
            // The two structure clauses are joined with OR inside parentheses, so a terms clause
            // appended later with AND applies to both. Without the parentheses, for example A OR B
            // AND terms, the terms clause would bind only to B. The configuration values are
            // inserted without escaping.
            SubQuery = $"({"structureId"}: '{ConfigurationFacade.Configuration.Journal["componentArticleStructureId"]}' OR " + $"{"structureId"}: '{ConfigurationFacade.Configuration.Journal["articleStructureId"]}')";

            if (searchInpunt.IsNotNullOrEmpty())
            {
                // For the input it's new, the clause becomes terms: 'it\'s new'.
                SubQuery += $" AND terms: '{EscapeQuotedValue(searchInpunt)}'";
            }

            // The page size is read once here. A later change in GetPageSize does not affect an
            // existing instance.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }
        public void IncrementPage()
        {
            // With a page size of 10, Offset goes 0, 10, 20.
            Offset += Count;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the escape added before each quote
        /// is not doubled itself.
        /// </summary>
        private static string EscapeQuotedValue(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
