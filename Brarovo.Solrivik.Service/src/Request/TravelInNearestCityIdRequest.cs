/*
 * Asks for the id of a city near a point. The search circle is built from the given latitude,
 * longitude and distance, results are sorted by location ascending, and count is fixed at 1.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInNearestCityIdRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!, $latitude: Float!, $longitude: Float!, $distance: Float!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, location: {circleShape: {latitude: $latitude, longitude: $longitude, distance: $distance}}}, sort: {field: LOCATION, sortType: ASC}) {
                            nodes {
                              id
                            }
                          }
                        }";

        public string StructureId { get; private set; }
        public float Latitude { get; private set; }
        public float Longitude { get; private set; }
        public float Distance { get; private set; }

        public override string Query => query;

        /// <summary>
        /// With count 1, the single node returned is the first in ascending location order. If no
        /// city lies inside the circle, nodes comes back empty.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = 1,
            offset = 0,
            latitude = Latitude,
            longitude = Longitude,
            distance = Distance
        };

        /// <summary>
        /// Uses the same cityStructureId key as the other city requests.
        /// </summary>
        public TravelInNearestCityIdRequest(float latitude, float longitude, float distance) 
        {
            
            StructureId = ConfigurationFacade.Configuration.TravelIn["cityStructureId"].ToString();
            Latitude = latitude;
            Longitude = longitude;
            Distance = distance;
        }
    }
}
