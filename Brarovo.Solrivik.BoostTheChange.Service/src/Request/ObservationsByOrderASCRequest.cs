/*
 * Pages through contents of a given structure, filtered by one category and a list of tags and
 * ordered by publish date from oldest to newest. Each node carries author, categories, tags with
 * their observation and idea appearance counts, and text and image fields. The constructor sets
 * pages of 5 from offset 0, and IncrementPage advances Offset by Count. Successive reads of
 * Variables therefore walk the sorted list in order.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class ObservationsByOrderASCRequest : GraphQLRequest
    {

        public String StructureId { get; private set; }

        public String CategoryId { get; private set; }

        /// <summary>
        /// Unlike the other filters this has a public setter, so the tags can be replaced between
        /// pages without building a new request. The list is held by reference.
        /// </summary>
        public List<String> TagIds { get; set; }

        public Int32 Count { get; private set; }

        public Int32 Offset { get; private set; }

        public override String Query
        {

            get
            {
                // The ascending PUBLISH_DATE sort is fixed in the query text, and a fixed order is
                // what lets offset paging return consecutive slices. No pageInfo is requested, so
                // the response carries no total count.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryId: String!, $tagIds: [String!], $observationStructureId: [String!], $ideaStructureId: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, categoryId: $categoryId, tagIds: $tagIds}, sort: {field: PUBLISH_DATE, sortType:ASC}) {
                            nodes {
                              id
                              structureId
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
                          }
                        }
                        ";
            }
        }

        public override Object Variables
        {
            get
            {
                // Count and Offset are sent as text and the category and tag filters as given. The
                // two configured structure ids go in as one-element arrays for the tag appearance
                // counts.
                return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    structureId = StructureId,
                    categoryId = CategoryId,
                    tagIds = TagIds,
                    observationStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString() },
                    ideaStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString() }
                };
            }
        }

        #region Constructor

        public ObservationsByOrderASCRequest(String structureId, String categoryId, List<String> tagIds) : base()
        {
            this.StructureId = structureId;
            this.CategoryId = categoryId;
            this.TagIds = tagIds;            
            Count = 5;
            Offset = 0;
        }

        #endregion

        /// <summary>
        /// With Count 5, successive calls move Offset from 0 to 5 to 10. Count has a private
        /// setter, so the step stays 5 for the life of the request.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
