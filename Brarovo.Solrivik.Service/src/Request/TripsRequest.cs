/*
 * Builds a GraphQL query that loads one content item by id with its id, structure id, publish
 * date, title and a deep tree of content fields. Text is read down to four levels, HTML only
 * inside groups and images only at the top. The constructor stores the id and Variables sends it
 * as $contentId.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class TripsRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query
        {
            get
            {
                // Top-level fields give text and images with url, width and height, but no HTML.
                // First- and second-level groups give text and HTML, and a group three levels down
                // gives text only. Media below the top level is not requested.
                string query = @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
                            publishDate
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldMedia{
                                          path
                                          media{
                                            ... on Image{
                                              url
                                              width
                                              height
                                            }
                                          }
                                        }
                                ... on ContentFieldText {
                                  path
                                  value
                                }
                                ... on ContentFieldGroup {
                                  path
                                  contentFields {
                                    ... on ContentFieldText {
                                      path
                                      value
                                    }
                                    ... on ContentFieldHtml {
                                      path
                                      value
                                    }
                                    ... on ContentFieldGroup {
                                      path
                                      contentFields {
                                        ... on ContentFieldText {
                                          path
                                          value
                                        }
                                        ... on ContentFieldHtml {
                                          path
                                          value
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
                                    ... on ContentFieldGroup {
                                      path
                                      contentFields {
                                        ... on ContentFieldText {
                                          path
                                          value
                                        }
                                        ... on ContentFieldHtml {
                                          path
                                          value
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

                return query;
            }
        }

        public override object Variables
        {
            get
            {
                // contentId must keep the same name as $contentId in Query for the variable to be
                // matched.
                return new { contentId = this.ContentId };
            }
        }

        /// <summary>
        /// The id is stored without checks; null or empty is sent as it is.
        /// </summary>
        public TripsRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
