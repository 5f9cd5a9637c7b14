/*
 * Describes a GraphQL query for one place content item by id. Besides publish data and comment
 * counts, it returns rating data: the caller's own rating, the average and the number of user
 * ratings. It also returns the field values: selector options, text, HTML, image urls, map
 * coordinates and groups of text fields.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInPlaceRequest : GraphQLRequest
    {
        /// <summary>
        /// ContentFieldGroup is read one level deep. Only the path and value of text fields inside
        /// each group are asked for, so media or maps inside a group do not come back.
        /// </summary>
        private const string query = @"query ($contentId: String!) {
                      content(id: $contentId) {
                        id
                        publishDate
                        countComments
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
                            ... on ContentFieldHtml {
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
                ";

        public string ContentId { get; private set; }

        public override string Query => query;

        /// <summary>
        /// Only $contentId is bound; unlike the place list requests, there is no structure id,
        /// count or offset.
        /// </summary>
        public override object Variables => new {
            contentId = ContentId
        };

        /// <summary>
        /// contentId is stored as given, without checks, and no configuration value is read here.
        /// </summary>
        public TravelInPlaceRequest(string contentId) 
        {
            
            ContentId = contentId;
        }
    }
}
