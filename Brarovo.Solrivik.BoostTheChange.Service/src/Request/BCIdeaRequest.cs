/*
 * Fetches one content item by id with its languages, author, categories, tags and current field
 * values. Each tag's appearances are requested twice, under the aliases observationsCount and
 * ideasCount: once filtered by the observation structure and once by the idea structure. One
 * response therefore carries both counts per tag. The content id is fixed at construction, while
 * both structure ids are read from configuration each time Variables is built.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCIdeaRequest : GraphQLRequest
    {

        /// <summary>
        /// Set only by the constructor. It is sent as the required $contentId, and nothing here
        /// checks it for null or empty.
        /// </summary>
        public String ContentId { get; private set; }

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
                            author {
                              firstName
                              middleName
                              lastName
                              employeeId
                              countryList{
                                  name
                              }
                              workCenterIdList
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

            // Each configured structure id is wrapped in a one-element array because the query
            // declares these variables as [String!]. Configuration is read here rather than in the
            // constructor, so a changed setting takes effect on the next read of Variables.
            get { return new { contentId = ContentId, observationStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString() }, ideaStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString() } }; }

        }

        #region Constructor

        public BCIdeaRequest(String contentId) : base()
        {
            this.ContentId = contentId;
        }

        #endregion

    }
}
