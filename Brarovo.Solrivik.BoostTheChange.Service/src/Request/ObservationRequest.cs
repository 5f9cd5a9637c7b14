/*
 * Fetches a single content item by id with its structure id, author and organizational units,
 * categories, tags, and current text and image fields. Each tag's appearances are requested twice,
 * under the aliases observationsCount and ideasCount, once per configured structure, so the
 * response gives both counts per tag. The content id is set once by the constructor. The structure
 * ids are read from configuration whenever Variables is built.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class ObservationRequest : GraphQLRequest
    {

        /// <summary>
        /// Declared as String! in the query; the constructor stores it without any check.
        /// </summary>
        public String ContentId { get; private set; }

        /// <summary>
        /// For Image media the query returns the url and the mimetype of every version, and
        /// choosing among those versions is left to whatever reads the response.
        /// </summary>
        public override String Query
        {

            get
            {
                return
                    @"query ($contentId: String!, $observationStructureId: [String!], $ideaStructureId: [String!]) {
                          content(id: $contentId) {
                            id
                            defaultLanguage
                            languages
                            publishDate
                            structureId
                            author {
                                firstName
                                middleName
                                lastName
                                organizationalUnitsList {
                                  name
                                }
                            }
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
                        }";

            }
        }

        public override Object Variables
        {

            // Both structure ids go into one-element arrays because the query declares them as
            // [String!]. Configuration is read on each access, so a changed setting takes effect
            // on the next request.
            get { return new { contentId = ContentId, observationStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString() }, ideaStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString() } }; }

        }

        #region Constructor

        public ObservationRequest(String contentId) : base()
        {
            this.ContentId = contentId;
        }

        #endregion

    }
}
