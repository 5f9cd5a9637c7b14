/*
 * Builds a paged GraphQL advanced search over StradiPeople content, newest publish date first,
 * returning counters, flags and content fields for each node. The constructor builds a search
 * expression that limits results to the two configured article structure ids and, when the input
 * is non-empty, adds an escaped terms clause. Count comes from the shared page size and Offset
 * starts at 0. Callers move forward with IncrementPage and read Variables again to send the new
 * offset.
 */
using System;
using System.Linq;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class StradiPeopleArticleSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// This is the search expression passed as $query, not the GraphQL text. With configured
        /// ids 101 and 102 and input foo, it reads (structureId: '101' OR structureId: '102') AND
        /// terms: 'foo'.
        /// </summary>
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query
        {
            get
            {
                string query = @"query ($count: Int, $offset: Int, $query: String) {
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
                return query;
            }
        }

        public override object Variables
        {
            get { return new { count = this.Count, offset = this.Offset, query = this.SubQuery }; }
        }

        public StradiPeopleArticleSearchRequest(string searchInpunt)
        {
            // The {"structureId"} interpolations insert a constant word, so each clause reads
            // structureId: '<configured id>'. The parentheses keep the OR grouped once an AND
            // clause is appended, so the terms filter applies to both structures.
            this.SubQuery = $"({"structureId"}: '{ConfigurationFacade.Configuration.StradiPeople["articleStructureId"]}' OR " +
                            $"{"structureId"}: '{ConfigurationFacade.Configuration.StradiPeople["componentArticleStructureId"]}')";

            // A null or empty input adds no terms clause, leaving a plain listing of both
            // structures.
            if (searchInpunt.IsNotNullOrEmpty())
            {
                // Backslashes are doubled before quotes are escaped, so the backslash added in
                // front of each quote is not doubled a second time. Input it's becomes terms:
                // 'it\'s', and input a\b becomes terms: 'a\\b'.
                this.SubQuery = this.SubQuery + " AND terms: '" + searchInpunt.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }

            // The page size is read once here and also serves as the step for IncrementPage.
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
        }

        /// <summary>
        /// Adds one page to Offset. With a page size of 10, successive calls give 10, 20, 30.
        /// Offset can only be set here and in the constructor, so returning to the first page takes
        /// a new request.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }

    }
}
