/*
 * Runs an advanced search whose filter text is built from tag ids. It matches contents of the
 * structure configured as "observationSummaryStructureId" that carry any of the given tags.
 * Results come back one page at a time with a total count, and each tag in the results reports how
 * often it appears among observations and among ideas. The page size comes from
 * GenericUtils.GetPageSize at construction, Offset starts at 0, and neither can be changed
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class InspiredObservationsRequest : GraphQLRequest
    {
        public Int32 Count { get; private set; }

        public Int32 Offset { get; private set; }

        /// <summary>
        /// The filter string sent as $query. It is built once in the constructor and stays null
        /// when the tag list is empty.
        /// </summary>
        public String SubQuery { get; private set;}

        public override String Query
        {

            get
            {
                return
                    @"query ($count: Int, $offset: Int, $query: String, $observationStructureId: [String!], $ideaStructureId: [String!]) {
                          contentsAdvancedSearch(count: $count, offset: $offset, query: $query, ) {
                            pageInfo {
                              totalElements
                            }
                            nodes {
                              id
                              structureId
                              author {
                                firstName
                                middleName
                                lastName
                                organizationalUnitsList {
                                  name
                                }
                              }
                              defaultLanguage
                              languages
                              publishDate
                              categories {
                                id
                                name
                                parentId
                              }
                              tags {
                                id
                                name
                                observationsCount: appearances(tagSearchInput: {structureIds: $observationStructureId})
                                ideasCount: appearances(tagSearchInput: {structureIds: $ideaStructureId})
                              }
                              contentVersionScope {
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

            }
        }

        public override Object Variables
        {

            // Count and Offset are sent as text. The two configured structure ids are wrapped in
            // one-element arrays to match the [String!] declarations used for the tag appearance
            // counts.
            get { return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    query = SubQuery,
                    observationStructureId = new String[] { ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString() },
                    ideaStructureId = new String[] { ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString() }
                };
            }

        }

        #region Constructor

        public InspiredObservationsRequest(List<String> tags) : base()
        {
            this.Count = GenericUtils.GetPageSize();
            Offset = 0;
            // Each tag adds one parenthesised clause. How the clause closes depends on whether the
            // tag equals the last list element: a match closes it with ")", anything else with ")
            // OR ". For tags [a, b] and configured id S, the result is (structureId: 'S' AND
            // tagId: 'a') OR (structureId: 'S' AND tagId: 'b'). A null list throws here, because
            // foreach needs an enumerable.
            foreach (String tag in tags)
            {
                // Tag values are placed between single quotes exactly as given, and the
                // configuration value is read again on every iteration.
                SubQuery = SubQuery + "(structureId: '" + ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString() + "' AND tagId: '" + tag + "'";
                SubQuery = SubQuery + (tag.Equals(tags[tags.Count - 1]) ? ")" : ") OR ");                
            }
        }

        #endregion

    }
}
