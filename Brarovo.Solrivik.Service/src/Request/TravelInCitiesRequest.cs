/*
 * Pages through city content items of the TravelIn city structure that lie within a circle around
 * a point, sorted by location ascending. Each node brings its id, publish date, category ids,
 * title, and text, image and map fields. The parameterless constructor sets the structure id, page
 * size and offset 0. The three-float constructor runs it and then sets the centre and radius, and
 * IncrementPage moves to the next page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInCitiesRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!, $latitude: Float!, $longitude: Float!, $distance: Float!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, 
                                    location: {circleShape: {latitude: $latitude, longitude: $longitude, distance: $distance}}}, 
                                     sort: {field:LOCATION, sortType:ASC} ) {
                            nodes {
                              id
                              publishDate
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
        /// <summary>
        /// Latitude, Longitude and Distance are floats bound to the query's Float variables for the
        /// circle's centre and radius.
        /// </summary>
        public float Latitude { get; private set; }
        public float Longitude { get; private set; }
        public float Distance { get; private set; }

        public override string Query => query;

        public override object Variables => new
        {
            structureId = StructureId,
            count = Count,
            offset = Offset,
            latitude = Latitude,
            longitude = Longitude,
            distance = Distance
        };

        /// <summary>
        /// Public, so a request can be made without a location. Its Latitude, Longitude and
        /// Distance then stay 0, because nothing else sets them, and the search circle is centred
        /// at 0, 0 with radius 0.
        /// </summary>
        public TravelInCitiesRequest()
        {
            StructureId = ConfigurationFacade.Configuration.TravelIn["cityStructureId"].ToString();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }
        public TravelInCitiesRequest(float latitude, float longitude, float distance) : this() 
        {
            Latitude = latitude;
            Longitude = longitude;
            Distance = distance;
        }

        public void IncrementPage()
        {
            // Offset grows by Count on each call, for example 20, 40, 60 for a page size of 20. No
            // method moves it back to the first page.
            Offset += Count;
        }
    }
}
