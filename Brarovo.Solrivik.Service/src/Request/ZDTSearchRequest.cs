/*
 * Builds a paged full-text GraphQL advanced search over four content structures, sorted newest
 * first by publish date. The constructor joins the four structure ids from the ZDT configuration
 * with OR into SubQuery and, when a term is given, appends it as an escaped terms clause.
 * Variables sends SubQuery with Count and Offset, and IncrementPage advances Offset by Count so
 * the same instance fetches later pages.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;


namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// Page size, set to 20 by the constructor.
        /// </summary>
        public int Count { get; private set; }
        /// <summary>
        /// Nodes skipped; starts at 0 and grows by Count.
        /// </summary>
        public int Offset { get; private set; }
        /// <summary>
        /// Filter text for $query, fixed after construction.
        /// </summary>
        public string SubQuery { get; private set; }

        /// <summary>
        /// The same node fields as the advanced posts request, but the sort argument orders results
        /// by PUBLISH_DATE descending, so offset-based pages step from newest to oldest.
        /// </summary>
        public override string Query => @"query ($count: Int, $offset: Int, $query: String) {
	                      contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort: {field: PUBLISH_DATE, sortType: DESC}) {
                            nodes {
                              id
                              structureId
                              author {
                                id
                                username
                                firstName
                                photoMedia {
                                  id
                                  url
                                }
                              }
                              defaultLanguage
                              publishDate
                              createDate
                              countLikes
                              countComments
                              iLike
                              iFavourite
                              allowsLikes
                              allowsComments
                              tags {
                                id
                                name
                              }
                              comments(count: 1, offset: 0) {
                                value
                                author {
                                  username
                                }
                                tags {
                                  id
                                  name
                                }
                                notifiedUsers {
                                  id
                                  username
                                  isSiteActivated
                                  activatedSitesId
                                }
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

        /// <summary>
        /// Names match $count, $offset and $query; rebuilt on each read.
        /// </summary>
        public override object Variables => new { count = Count, offset = Offset, query = SubQuery };

        /// <summary>
        /// searchTerm is optional; null or empty keeps only the structure filter.
        /// </summary>
        public ZDTSearchRequest(string searchTerm = null)
        {
            // Field name kept in one local so the four clauses stay consistent.
            string structureField = "structureId";
            Count = 20;
            Offset = 0;
            // The whole group is parenthesised so the AND added below applies to all four
            // structures. Example with ids P, A, W, D: (structureId: 'P' OR structureId: 'A' OR
            // structureId: 'W' OR structureId: 'D').
            SubQuery = $"({structureField}: '{ConfigurationFacade.Configuration.ZDT["postStructureId"]}' OR " +
                       $"{structureField}: '{ConfigurationFacade.Configuration.ZDT["articleStructureId"]}' OR " +
                       $"{structureField}: '{ConfigurationFacade.Configuration.ZDT["weeklyStructureId"]}' OR " +
                       $"{structureField}: '{ConfigurationFacade.Configuration.ZDT["dynamicBuenosDiasStructureId"]}')";

            if (searchTerm.IsNotNullOrEmpty())
            {
                // Backslashes are doubled first, then single quotes get a backslash, as in
                // ZDTPostsAdvanceRequest.EscapeValue. Example: the term it's adds AND terms:
                // 'it\'s'.
                SubQuery += " AND terms: '" + searchTerm.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }
        }

        /// <summary>
        /// With Count 20, Offset goes 0, 20, 40; the caller decides when to stop.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
