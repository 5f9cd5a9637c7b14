/*
 * Builds a GraphQL advanced search over contents, newest publish date first, returning the total
 * count plus each node's structure, languages, dates, categories, tags with per-structure
 * appearance counts, and version fields including text, HTML, media and groups. The constructor
 * assembles the filter string SubQuery from configured structure and tag ids, choosing
 * observations only, projects only or both, then appends optional category and search-term clauses
 * with quotes and backslashes escaped. Variables send that filter with the paging values and the
 * observation and idea structure ids that the tag counts use. IncrementPage moves Offset one page
 * forward; the filter is fixed after construction.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCSearchRequest : GraphQLRequest
    {
        public string SubQuery { get; private set; }

        public int Count { get; private set; }

        public int Offset { get; private set; }

        /// <summary>
        /// Both flags are read-only after construction; when both are true, the observation branch
        /// wins because the constructor tests it first.
        /// </summary>
        public bool ObservationsOnly {get;}

        public bool ProjectsOnly {get;}

        public override string Query
        {
            get
            {
                // Each tag's appearances are requested twice under the aliases observationsCount
                // and ideasCount, each limited to one structure list, so one response gives the
                // split per structure. Here $count and $offset are nullable Int.
                return
                    @"query ($count: Int, $offset: Int, $query: String, $observationStructureId: [String!], $ideaStructureId: [String!]) {
                          contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort: {field: PUBLISH_DATE, sortType: DESC}) {
                            pageInfo {
                              totalElements
                            }
                            nodes {
                              id
                              structureId
                              defaultLanguage
                              languages
                              publishDate
                              createDate
                              categories {
                                id
                                name
                                parentId
                              }
                              tags {
                                id
                                name
                                observationsCount:appearances(tagSearchInput: {structureIds: $observationStructureId})
                                ideasCount:appearances(tagSearchInput: {structureIds: $ideaStructureId})
                              }
                              contentVersionScope {
                                title
                                contentFields {
                                  __typename
                                  ... on IContentField {
                                    path
                                  }
                                  ... on ContentFieldText {
                                    value
                                    path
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
            }
        }

        public override object Variables
        {
            get
            {
                // Count and Offset go out as numbers here; each structure id is wrapped in a
                // one-element array to fit [String!], and configuration is read again on every
                // access of Variables.
                return new
                {
                    count = Count,
                    offset = Offset,
                    query = this.SubQuery,
					observationStructureId = new string[] { ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"].ToString() },
                        ideaStructureId = new string[] { ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["ideaStructureId"].ToString()},
                };
            }
        }

        /// <summary>
        /// Every parameter is optional: new BCSearchRequest() searches tagged observations,
        /// observation summaries and projects with no term or category.
        /// </summary>
        public BCSearchRequest(string searchTerm = null, string categoryId = null, bool observationsOnly = false, bool projectsOnly = false)
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            ObservationsOnly = observationsOnly;
            ProjectsOnly = projectsOnly;

            // Tested before ProjectsOnly, so passing both flags as true gives the observation
            // filter.
            if(ObservationsOnly)
            {
                // Matches the observation structure or the observation summary structure, in both
                // cases only when tagged with the tagmain tag; the outer parentheses keep later
                // AND clauses applying to both.
                SubQuery = $"((structureId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"]}' " +
                       $"AND tagId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagmain"]}') OR " +
                       $"(structureId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationSummaryStructureId"]}' " +
                       $"AND tagId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagmain"]}'))";
            }
            else if(ProjectsOnly)
            {
                // A single clause, so appended AND clauses bind to it without extra parentheses.
                SubQuery = $"structureId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStructureId"]}'";
            }
            else
            {
                // The two tagged observation clauses OR any project, wrapped in outer parentheses
                // so an appended AND filters the whole set: adding category c1 gives "((...) OR
                // (...) OR (...)) AND categoryId: 'c1'".
                SubQuery = $"((structureId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"]}' " +
                      $"AND tagId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagmain"]}') OR " +
                      $"(structureId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationSummaryStructureId"]}' " +
                      $"AND tagId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagmain"]}') OR " +
                      $"(structureId: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStructureId"]}'))";
            }

            // Appended only when IsNotNullOrEmpty holds; categoryId a'b becomes " AND categoryId:
            // 'a\'b'".
            if (categoryId.IsNotNullOrEmpty())            {
                SubQuery += $" AND categoryId: '{EscapeQueryValue(categoryId)}'";
            }

            // Appended after any category clause; the term it's becomes " AND terms: 'it\'s'", so
            // the quote does not close the value early.
            if (searchTerm.IsNotNullOrEmpty())            {
                SubQuery += $" AND terms: '{EscapeQueryValue(searchTerm)}'";
            }
        }

        /// <summary>
        /// Doubles backslashes before escaping quotes. In the reverse order a'b would first become
        /// a\'b and then a\\'b, where the doubled backslash leaves the quote free to end the value.
        /// Callers pass only values that passed IsNotNullOrEmpty.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Adds one page: with Count 10, Offset goes 0, 10, 20; the filter string is unchanged, so
        /// each call fetches the next slice of the same result set.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
