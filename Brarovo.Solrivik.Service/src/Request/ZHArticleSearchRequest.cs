/*
 * Builds a paged GraphQL advanced search over ZH content, newest publish date first, returning
 * counters, like and favourite flags, and content fields for each node. The constructor builds a
 * search expression that limits results to three configured article structure ids and, for
 * non-empty input, adds an escaped terms clause. Count comes from the shared page size and Offset
 * starts at 0. IncrementPage moves one page forward, and Variables reports the current offset on
 * its next read.
 */
using System;
using System.Linq;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHArticleSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// This is the search expression sent as $query. With ids 1, 2 and 3 and input news, it
        /// reads (structureId: '1' OR structureId: '2' OR structureId: '3') AND terms: 'news'.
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
                return query;
            }
        }

        public override object Variables
        {
            get { return new { count = this.Count, offset = this.Offset, query = this.SubQuery }; }
        }

        public ZHArticleSearchRequest(string searchInpunt)
        {
            // The three structure clauses are ORed inside one pair of parentheses, so an appended
            // AND terms clause filters all three structures at once. Each {"structureId"} inserts
            // a constant word.
            this.SubQuery =
                $"({"structureId"}: '{ConfigurationFacade.Configuration.ZH["newArticleStructureId"]}' OR " +
                $"{"structureId"}: '{ConfigurationFacade.Configuration.ZH["articleStructureId"]}' OR " +
                $"{"structureId"}: '{ConfigurationFacade.Configuration.ZH["componentArticleStructureId"]}')";

            // A null or empty input adds no terms clause, so the request lists every article of
            // the three structures.
            if (searchInpunt.IsNotNullOrEmpty())
            {
	            // Backslashes are doubled first and quotes escaped second, so the backslash placed
	            // before each quote is not doubled again. Input don't becomes terms: 'don\'t', and
	            // input x\y becomes terms: 'x\\y'.
	            this.SubQuery = this.SubQuery + " AND terms: '" + searchInpunt.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }

            // The page size is read once and also serves as the step for IncrementPage.
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
        }

        /// <summary>
        /// Adds Count to Offset. With a page size of 20, offsets run 20, 40, 60 on successive
        /// calls. Offset is only set here and in the constructor, so starting over needs a new
        /// request.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }
    }
}
