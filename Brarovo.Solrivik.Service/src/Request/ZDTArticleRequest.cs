/*
 * Fetches one content item by id with its structure, publication date, comment and like counters,
 * the current user's like and favourite flags, its tag names and the full tree of its version
 * fields. ContentId is set once and is the only variable. The shape of the response depends
 * entirely on the fragments in the query text, so any code that reads the result must match them
 * when the query changes.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// The property is get-only, so an instance always queries the same item, and fetching
        /// another article takes a new request.
        /// </summary>
        public string ContentId { get; }

        /// <summary>
        /// Media fragments request __typename, so each item names its own type, and every media
        /// selection asks for the mimetype of its mediaVersions. The query lists two
        /// ContentFieldGroup fragments at the same level, and GraphQL merges them. A top-level
        /// group therefore returns text, HTML, inner groups of image, video or document media, and
        /// also its own document media, which ask only for url and mimetype. Fields of any other
        /// kind inside an inner group match no fragment and come back as empty objects.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
                            publishDate
                            countComments
                            allowsComments
                            countLikes
                            allowsLikes
                            iLike
                            iFavourite
                            tags
                            {
                                name
                            }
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
                                    __typename
                                    ... on Image {
                                      id
                                      url
                                      width
                                      height
                                      mediaVersions {
                                        mimetype
                                      }
                                    }
                                    ... on Video {
                                      id
                                      url
                                      width
                                      height
                                      mediaVersions {
                                        mimetype
                                      }
                                    }
                                    ... on Document {
                                      id
                                      path
                                      url
                                      mediaVersions {
                                        mimetype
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
                                    ... on ContentFieldGroup {
                                      path
                                      contentFields {
                                        ... on ContentFieldMedia {
                                          path
                                          media {
                                            __typename
                                            ... on Image {
                                              id
                                              url
                                              width
                                              height
                                              mediaVersions {
                                                mimetype
                                              }
                                            }
                                            ... on Video {
                                              id
                                              url
                                              width
                                              height
                                              mediaVersions {
                                                mimetype
                                              }
                                            }
                                            ... on Document {
                                                id
                                                path
                                                url
                                                mediaVersions {
                                                mimetype
                                                }
                                            }
                                          }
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
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        __typename
                                        ... on Document {
                                          url
                                          mediaVersions {
                                            mimetype
                                          }
                                        }
                                      }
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
                // $contentId is String!, so a null ContentId ends in a validation error rather
                // than an empty result.
                return new
                {
                    contentId = ContentId
                };
            }
        }

        /// <summary>
        /// contentId is not checked here. An empty or unknown id is passed through as it is, and
        /// the server decides the outcome.
        /// </summary>
        public ZDTArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
