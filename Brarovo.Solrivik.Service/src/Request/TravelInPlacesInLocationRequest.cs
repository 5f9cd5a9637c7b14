/*
 * Describes a GraphQL query for place content items of the TravelIn place structure that lie
 * inside a circle, optionally limited to one category. Each node brings publish and rating data,
 * category ids, title, and selector, text, image, map and grouped text fields. The constructors
 * take the radius in meters and store it in kilometers, while UpdateLocation takes kilometers
 * directly, so a caller can move the search circle on one request and send it again. Count stays
 * 20 and Offset stays 0, so only the first 20 matches are ever requested.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInPlacesInLocationRequest : GraphQLRequest
    {
        /// <summary>
        /// The whole circle is one $circleShape variable of type ContentSearchLocationCircle,
        /// whereas the city queries pass latitude, longitude and distance separately.
        /// </summary>
        private const string query = @"query ($count: Int!, $offset: Int!, $categoryIds: [String!], $structureId: String!, $circleShape: ContentSearchLocationCircle) {
                          contents(count: $count, offset: $offset, searchTerms: {categoryIds: $categoryIds, structureId: $structureId ,location: {circleShape: $circleShape}}) {
                            nodes {
                              id
                              publishDate
                              allowsComments
                              iRating
                              averageRating
                              countUserRatings
                              categoriesId
                              contentVersionScope {
                                id
                                title
                                contentFields {
                                  ... on ContentFieldSelector {
                                    path
                                    selectedOptions
                                  }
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
                                  ... on ContentFieldGroup {
                                    path
                                    contentFields {
                                      ... on ContentFieldText {
                                        path
                                        value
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

        public string StructureId { get; private set; }
        /// <summary>
        /// Count, Offset and CategoryIds have no setter at all, so they are fixed once the
        /// constructors finish.
        /// </summary>
        public int Count { get; }
        public int Offset { get; }
        public string[] CategoryIds { get; }
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public double RadiusInKilometers { get; private set; }

        public override string Query => query;

        /// <summary>
        /// count and offset are sent as their decimal text, so Count 20 becomes "20". The circle is
        /// a nested object whose member names, latitude, longitude and distance, match the
        /// circleShape fields used in the city queries.
        /// </summary>
        public override object Variables => new { 
            structureId = StructureId,
            count = Count.ToString(),
            offset = Offset.ToString(),
            circleShape = new
            {
                latitude = Latitude,
                longitude = Longitude,
                distance = RadiusInKilometers
            },
            categoryIds = CategoryIds
        };

        public TravelInPlacesInLocationRequest(double latitude, double longitude, double radiusInMeters)
        {
            Count = 20;
            Offset = 0;
            CategoryIds = new string[] { };
            Latitude = latitude;
            Longitude = longitude;
            // Meters become kilometers here, so 1500 meters is stored as 1.5.
            RadiusInKilometers = radiusInMeters / 1000.0;
            StructureId = ConfigurationFacade.Configuration.TravelIn["placeStructureId"].ToString();
        }

        /// <summary>
        /// Runs the other constructor first, then replaces the empty category list with a
        /// one-element array. A null categoryId still yields an array holding null.
        /// </summary>
        public TravelInPlacesInLocationRequest(string categoryId, double latitude, double longitude, double radiusInMeters) 
            : this(latitude, longitude, radiusInMeters)
        {
            CategoryIds = new string[] { categoryId };
        }

        /// <summary>
        /// Takes kilometers directly, with no conversion: to search 1500 meters after construction,
        /// pass 1.5. Count, offset and categories stay as they were.
        /// </summary>
        public void UpdateLocation(double latitude, double longitude, double radiusInKilometers)
        {
            Latitude = latitude;
            Longitude = longitude;
            RadiusInKilometers = radiusInKilometers;
        }
    }
}
