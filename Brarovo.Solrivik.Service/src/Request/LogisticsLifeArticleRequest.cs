/*
 * Builds a GraphQL query that loads one logistics life article by id, with counters, like flags,
 * categories, tags and its content field tree. Only the id from the constructor is sent. The
 * response nests groups, so media inside a group may be two levels below the top-level
 * `contentFields`.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLifeArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// Read-only, fixed at construction.
        /// </summary>
        public string ContentId { get; }

        /// <summary>
        /// Top-level fields are text, html and image or video media. `ContentFieldGroup` is
        /// selected by two fragments. GraphQL merges fields with the same response name, so a
        /// group's children are requested as the union of both: text, selector, html, document
        /// media and a nested group. The nested group's children are read only as image or video
        /// media. Images at the top level return an id; images in the innermost group return width
        /// and height but no id. Unlike `LogisticsArticleRequest`, this query does not ask for
        /// `iFavourite` or `structureId`.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                              content(id: $contentId) {
                                id
                                publishDate
                                countComments
                                allowsComments
                                countLikes
                                allowsLikes
                                iLike
                                categories {
                                  name
                                }
                                tags {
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
                                        ... on Image {
                                          id
                                          url
                                          mediaVersions {
                                            mimetype
                                          }
                                        }
                                        ... on Video {
                                          url
                                          mediaVersions {
                                            mimetype
                                          }
                                        }
                                      }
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
                                        ... on ContentFieldSelector {
                                          path
                                          selectedOptions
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
                                                  url
                                                  width
                                                  height
                                                  mediaVersions {
                                                    mimetype
                                                  }
                                                }
                                                ... on Video {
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
                            }
                            ";

        /// <summary>
        /// `contentId` is declared `String!`, so a null `ContentId` fails variable validation.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// The id is stored as given, with no check.
        /// </summary>
        public LogisticsLifeArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
