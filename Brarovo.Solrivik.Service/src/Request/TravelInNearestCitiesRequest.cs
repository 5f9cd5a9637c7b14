/*
 * Describes a GraphQL query for city content items near a point. It asks for items of the TravelIn
 * city structure inside a circle with the given centre and distance, sorted by location ascending.
 * Each item comes back with its id, text fields and map coordinates.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInNearestCitiesRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!, $latitude: Float!, $longitude: Float!, $distance: Float!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, location: {circleShape: {latitude: $latitude, longitude: $longitude, distance: $distance}}}, sort: {field: LOCATION, sortType: ASC}) {
                            nodes {
                              id
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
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
                        }";

        /// <summary>
        /// Only the structure id comes from configuration, under the same cityStructureId key as
        /// the other city requests.
        /// </summary>
        public string StructureId { get; private set; }
        public float Latitude { get; private set; }
        public float Longitude { get; private set; }
        public float Distance { get; private set; }

        public override string Query => query;

        /// <summary>
        /// count and offset are literals rather than properties: at most 19 items are asked for,
        /// always from offset 0, so this request has no paging.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = 19,
            offset = 0,
            latitude = Latitude,
            longitude = Longitude,
            distance = Distance
        };

        /// <summary>
        /// The three values are stored as given, with no range checks, and go straight into the
        /// circleShape of the search terms; only the structure id is looked up.
        /// </summary>
        public TravelInNearestCitiesRequest(float latitude, float longitude, float distance) 
        {
            
            StructureId = ConfigurationFacade.Configuration.TravelIn["cityStructureId"].ToString();
            Latitude = latitude;
            Longitude = longitude;
            Distance = distance;
        }
    }
}
