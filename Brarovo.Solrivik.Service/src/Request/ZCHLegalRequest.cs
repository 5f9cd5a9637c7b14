/*
 * Fetches one content item by id with its title and fields. These are top-level images and text,
 * and groups that hold documents and text. ContentId is set once and is the only variable.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHLegalRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// Compared with ZCHLandingRequest, top-level media asks only for images. Groups ask only
        /// for documents among media, plus text, with no HTML, and groups are read one level deep.
        /// Media of any other type matches no fragment and comes back as an empty object.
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

        public override object Variables
        {
            get
            {
                return new
                {
                    contentId = ContentId
                };
            }
        }

        /// <summary>
        /// The id is stored as given. A null id reaches the server, which rejects it because
        /// $contentId is String!.
        /// </summary>
        public ZCHLegalRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
