/*
 * Builds a GraphQL query for one journal article by id. It returns social counters, whether the
 * current user liked or saved it as a favourite, category and tag names, and content fields up to
 * three levels deep. The query has two ContentFieldGroup fragments at the top level. GraphQL
 * merges fragments on the same type, so a group returns the union of both selections. The id is
 * fixed in the constructor.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalArticleRequest : GraphQLRequest
    {
        public string ContentId { get; }
        /// <summary>
        /// Top-level media match only Image (with id) and Video; Document has no fragment there. At
        /// the second level, text, HTML and media of all three types are read, with id, path, url
        /// and mime types. Selectors are read at the top level and at the third level, but not at
        /// the second.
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
                            iFavourite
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
                                ... on ContentFieldSelector {
                                  path
                                  selectedOptions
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
                                        ... on Image {
                                          id
                                          path
                                          url
                                          mediaVersions {
                                            mimetype
                                          }
                                        }
                                        ... on Video {
                                          id
                                          path
                                          url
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
                                        ... on ContentFieldSelector {
                                          path
                                          selectedOptions
                                        }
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
                          }
                        }";

        /// <summary>
        /// Sends only the id as $contentId, which the query declares as String!.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// Stores the id without checking it.
        /// </summary>
        public JournalArticleRequest(string contentId)
        {
            ContentId = contentId;
        }

    }
}
