/*
 * Builds a GraphQL query for one content item by id, returning its version id, title and fields
 * keyed by path. At the top level it selects image media with id, url and size, plus text. Group
 * fields expand one level into document media (id, path, url) and text. No video or HTML fragments
 * are selected, so such fields return without data.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasLegalRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// Media inside a group asks only for the Document fragment, so an image placed in a group
        /// returns a media object with no selected fields.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    ... on Image {
                                      id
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
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        ... on Document {
                                          id
                                          path
                                          url
                                        }
                                      }
                                    }
                                    ... on ContentFieldText {
                                      path
                                      value
                                    }
                                  }
                                } 
                              }
                            }
                          }
                        }";

        /// <summary>
        /// contentId is required by the query (String!), so ContentId must be set for the request
        /// to validate.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public BoostYourPowerCadenasLegalRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
