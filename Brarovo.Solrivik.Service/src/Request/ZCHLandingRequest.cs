/*
 * Fetches one content item by id with its version title and a tree of fields made of media, text
 * and groups of further fields. ContentId is fixed at construction and is the only variable.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHLandingRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// At the top level, media can be an image, with id and size, or a video, with size but no
        /// id. Inside a group, media can be an image or a document, and groups also carry HTML and
        /// text fields. Groups are read only one level deep, so the fields of a group inside a
        /// group are not requested. No __typename is asked for, so the kind of each media item
        /// shows only through which fields come back. A media item that matches no fragment comes
        /// back empty.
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
                                    ... on Video {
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
                                        ... on Image {
                                          id
                                          url
                                          width
                                          height
                                        }
                                        ... on Document {
                                          id
                                          path
                                          url
                                        }
                                      }
                                    }
                                    ... on ContentFieldHtml {
                                      path
                                      value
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
                // $contentId is declared String!, so the server rejects a null ContentId before
                // the query runs.
                return new
                {
                    contentId = ContentId
                };
            }
        }

        public ZCHLandingRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
