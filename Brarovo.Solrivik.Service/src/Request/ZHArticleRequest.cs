/*
 * Builds a GraphQL query that loads one ZH content item by id with its id, structure id, publish
 * date, comment and like counters and flags, and the iLike and iFavourite flags. Its content
 * fields are requested at three nested levels, each picking its own mix of text, HTML, selector
 * and media fragments. The constructor only stores the id, and Variables sends it as $contentId.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHArticleRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// Compared with the StradiPeople article query, the only extra top-level field is
        /// iFavourite. The nested layout differs only in an additional media fragment at the first
        /// group level.
        /// </summary>
        public override string Query
        {
            get
            {
                // The top level selects text, HTML, media and groups. Images and videos there
                // return id, url, width, height and mime types, and documents return id, path, url
                // and mime types.
                string query = @"query ($contentId: String!) {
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
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        ... on Image {
                                          id
                                          path
                                          url
                                        }
                                        ... on Video {
                                          id
                                          path
                                          url
                                        }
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

                return query;
            }
        }
        /// <summary>
        /// contentId must keep the same name as $contentId in Query, because the variables are
        /// matched by name.
        /// </summary>
        public override object Variables { get { return new { contentId = this.ContentId }; } }

        /// <summary>
        /// The id is stored as given without validation; a null id would be sent into a variable
        /// declared non-null.
        /// </summary>
        public ZHArticleRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
