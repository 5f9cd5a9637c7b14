/*
 * Builds a GraphQL query that loads one logistics article by id with all data needed to show it:
 * publication date, comment and like counters and flags, whether the user liked or saved it, and
 * its complete content field tree. Only the id given to the constructor is sent. The response
 * nests groups deeply, so code reading it must walk several levels of `contentFields` to find
 * media and text.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// Read-only. The id is fixed for the life of the request.
        /// </summary>
        public string ContentId { get; }

        /// <summary>
        /// `contentFields` are requested down to five nested levels. Top level and the second level
        /// accept text, html and media. The second and third levels also ask for `__typename`, so
        /// readers can tell field kinds apart without relying on which keys are present. Selector
        /// fields (`selectedOptions`) are read only at the third level. Fourth-level groups hold
        /// text, html or a further group. The fifth level returns only image or video media. A
        /// field deeper than five levels is not fetched at all.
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
    contentVersionScope {
      id
      title
      contentFields {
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
            __typename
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
                ... on Document {
                  url
                  mediaVersions {
                    mimetype
                  }
                }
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
              }
            }
            ... on ContentFieldGroup {
              path
              contentFields {
                __typename
                ... on ContentFieldText {
                  path
                  value
                }
                ... on ContentFieldSelector {
                  path
                  selectedOptions
                }
                ... on ContentFieldMedia {
                  path
                  media {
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
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
";

        /// <summary>
        /// `contentId` is declared `String!`, so a null `ContentId` fails variable validation.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// The id is stored as given. It is not checked for null or empty.
        /// </summary>
        public LogisticsArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
