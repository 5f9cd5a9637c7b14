/*
 * Builds a paged content search whose results are sorted by publish date, newest first. The
 * constructor combines the two configured structure ids and optional free text into one search
 * string held in SubQuery. Variables sends that string together with Count and Offset. After
 * construction only Offset changes, through IncrementPage, so one instance stands for one search
 * that is paged forward by re-sending it after each increment.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Only the node list is requested, with no total count. A caller therefore cannot tell from
    /// this request alone how many pages exist.
    /// </summary>
    public class AlnonixArticleSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the search sub query.
        /// </summary>
        /// <value>
        /// The search sub query.
        /// </value>
        public string
          SubQuery
        {
            get;
            // Assigned only in the constructor, so the search text cannot change while paging.
            private set;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int
          Count
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public int
          Offset
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
            Query =>
            @"query ($count: Int, $offset: Int, $query: String) {
	                      contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort: {field: PUBLISH_DATE, sortType: DESC}) {
                            nodes {
                              id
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
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override object
            Variables =>
            new
            {
                count = Count,
                offset = Offset,
                query = SubQuery
            };

        /// <summary>
        /// Reading the Alnonix section throws if it is not a Dictionary&lt;string, object&gt; or if
        /// either key is missing. The values are inserted with their own string form, so a value
        /// containing a single quote would break the quoting.
        /// </summary>
        public AlnonixArticleSearchRequest(string searchInpunt)
        {
            // Both structure ids come from the Alnonix configuration section and are quoted in
            // single quotes. The result has the form (structureId: 'a' OR structureId: 'b').
            SubQuery = $"({"structureId"}: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.Alnonix)["articleStructureId"]}' OR " +
                         $"{"structureId"}: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.Alnonix)["componentArticleStructureId"]}')";
            // When the text fails the IsNotNullOrEmpty check, the search is limited to the two
            // structure ids and no terms clause is added.
            if (searchInpunt.IsNotNullOrEmpty())
            {
                // Backslashes are doubled before quotes are escaped. The reverse order would
                // double the backslash added in front of each quote. For example, O'Brien becomes
                // terms: 'O\'Brien', and a\b becomes terms: 'a\\b', so the text cannot close the
                // quoted value early.
                SubQuery += " AND terms: '" + searchInpunt.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }

            // Page size comes from the shared GenericUtils setting, and the first request starts
            // at row 0.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }




        /// <summary>
        /// Increments the page.
        /// </summary>
        public void IncrementPage()
        {
            // Moves to the next page by one page size. With a page size of 20, successive calls
            // give offsets 20, 40 and 60.
            Offset += Count;
        }
    }
}
