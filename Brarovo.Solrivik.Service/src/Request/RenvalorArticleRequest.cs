/*
 * Pairs a content-by-id query with a Variables object holding only that id. The query asks for
 * counters, like and comment flags, the current version's id and title, and content fields up to
 * three levels deep. Text, HTML, selectors and media all arrive in one round trip. Nothing is
 * paged, and the id cannot change after construction.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Loads one Renvalor article by id. It also returns its structureId, so the caller can tell
    /// which structure the article belongs to.
    /// </summary>
    public class RenvalorArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// Get-only and set once in the constructor, so an instance always refers to the same
        /// article.
        /// </summary>
        public string ContentId { get; }

        public override string Query {
            // At every level, images and videos bring id, url, width, height and mime types.
            // Documents bring id, path and url, except inside first-level groups, where only url
            // and mime types are selected. The top level has text, HTML, media and groups but no
            // selector fragment. A first-level group selects text, HTML, media and a second group.
            // That second group adds selector fields with their selected options, but has no HTML
            // and no further group. Any field nested deeper, or of a kind with no fragment at its
            // level, is not selected, so such a field added to the structure needs a new fragment
            // here.
            get => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
                            publishDate
                            countComments
                            allowsComments
                            countLikes
                            allowsLikes
                            iLike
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
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";
        }

        /// <summary>
        /// The anonymous member must stay named contentId to fill $contentId.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// A null or empty id is stored as is; the String! non-null rule is left to the server.
        /// </summary>
        public RenvalorArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
