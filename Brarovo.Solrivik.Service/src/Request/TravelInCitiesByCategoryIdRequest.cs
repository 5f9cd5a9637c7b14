/*
 * Pages through city content items of the configured TravelIn city structure that belong to given
 * categories. Each item comes back with its id, category ids, title, and text, image and map
 * coordinate fields. The caller sends Variables, then calls IncrementPage for the next page, or
 * Reset to start again from the first page with the configured page size.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInCitiesByCategoryIdRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryIds: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, categoryIds: $categoryIds}) {
                            nodes {
                              id
                              categoriesId
                              contentVersionScope {
                                id
                                title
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
                                      }
                                    }
                                  }
                                  ... on ContentFieldMap {
                                    path
                                    map {
                                      coordinate {
                                        latitude
                                        longitude
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                        ";

        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string[] CategoryIds { get; private set; }

        public override string Query => query;

        public override object Variables => new {
            structureId = StructureId,
            count = Count,
            offset = Offset,
            categoryIds = CategoryIds
        };

        /// <summary>
        /// Count and offset are taken as given, so a caller can start at any page; the structure id
        /// always comes from configuration.
        /// </summary>
        public TravelInCitiesByCategoryIdRequest(int count, int offset, string[] categoryIds)
        {
            StructureId = ConfigurationFacade.Configuration.TravelIn["cityStructureId"].ToString();
            Count = count;
            Offset = offset;
            // categoryIds is stored as passed, so a null array is sent as a null variable, which
            // the nullable $categoryIds list accepts.
            CategoryIds = categoryIds;
        }

        /// <summary>
        /// Shortcut for the first page: the page size from GenericUtils and offset 0.
        /// </summary>
        public TravelInCitiesByCategoryIdRequest(string[] categoryIds) : this(GenericUtils.GetPageSize(), 0, categoryIds) { }        

        /// <summary>
        /// Also restores Count, so a request built with a custom count returns to the configured
        /// page size. For example, count 5 at offset 30 becomes count 10 at offset 0 when the page
        /// size is 10.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
