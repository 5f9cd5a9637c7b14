/*
 * Describes a GraphQL query for a single city content item by id. It returns the publish date,
 * category ids, title, text fields, image fields with id, url and path, and map coordinates.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInCityRequest : GraphQLRequest
    {
        /// <summary>
        /// Unlike the city list queries, this one asks for each image's id and path as well as its
        /// url.
        /// </summary>
        private const string query = @"query ($contentId: String!) {
                          content(id: $contentId) {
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
                                      id
                                      url
                                      path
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
                        ";

        /// <summary>
        /// ContentId is set only by the constructor and sent as the single $contentId variable.
        /// Because the query declares it as String!, a null id does not satisfy it.
        /// </summary>
        public string ContentId { get; private set; }

        public override string Query => query;

        public override object Variables => new {
                contentId = ContentId
            };

        /// <summary>
        /// Only the id is stored; no configuration value is read, unlike the list requests.
        /// </summary>
        public TravelInCityRequest(string contentId) 
        {
            
            ContentId = contentId;
        }
    }
}
