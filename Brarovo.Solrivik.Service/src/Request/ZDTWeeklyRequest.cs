/*
 * Fetches a single content item by id through the GraphQL content field, selecting its counts,
 * flags, tag names and a deeply nested tree of content fields. The id is set once in the
 * constructor and sent as the required $contentId, and there is no paging. The top level holds
 * text, media, HTML and group fields; the first group level holds text, HTML, media and groups;
 * the second adds selector fields with selectedOptions; the innermost group level holds only
 * media.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{

    public class ZDTWeeklyRequest : GraphQLRequest
    {

        /// <summary>
        /// Get-only auto-property, so it can be assigned only in the constructor and the request
        /// cannot be pointed at another item afterwards; unlike the list requests there is no
        /// Count, Offset or IncrementPage.
        /// </summary>
        public string ContentId { get; }

        /// <summary>
        /// Only content(id) is queried, so the response holds one node rather than a nodes list.
        /// Tags bring only names, unlike the list requests that also fetch ids, and no author or
        /// comment data is asked for; contentVersionScope adds its own id next to the title. Media
        /// selections vary by depth: top-level and innermost documents carry id, path and url,
        /// while the two middle group levels ask documents only for url and mimetype, and media
        /// inside the first group level omits __typename.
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
                                      height
                                      width
                                      mediaVersions {
                                        mimetype
                                      }
                                    }
                                    ... on Video {
                                      id
                                      url
                                      height
                                      width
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
                                        ... on ContentFieldSelector {
                                          path
                                          selectedOptions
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
                                                __typename
                                                ... on Image {
                                                  id
                                                  url
                                                  height
                                                  width
                                                  mediaVersions {
                                                    mimetype
                                                  }
                                                }
                                                ... on Video {
                                                  id
                                                  url
                                                  height
                                                  width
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
                            }
                          }
                        }";

        /// <summary>
        /// Single variable whose anonymous member name matches $contentId; because ContentId never
        /// changes, every evaluation yields the same value.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// No check is made on contentId; since $contentId is declared String!, GraphQL rejects a
        /// null value for it.
        /// </summary>
        public ZDTWeeklyRequest(string contentId)
        {
            ContentId = contentId;
        }
    }

}
