/*
 * Builds the GraphQL query that fetches one page by its id, with its title and the content fields
 * of the page's version scope, to be sent through the GraphQLRequest base type. The id is fixed in
 * the constructor and read each time Variables is evaluated. An instance therefore describes one
 * page and can be reused to fetch it again. GraphQL has no recursive selections, so the query
 * repeats the same fragments for text, HTML, media, selector and group fields once per nesting
 * level, down to a fixed depth. Each media selection reports its concrete type under a "type" key.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Has no setters and no paging state, so Query returns the same literal on every read and only
    /// PageId differs between instances. To change what is read from nested groups, every repeated
    /// level of the literal has to be edited the same way, because a fragment added at one depth
    /// does not apply at the others. A field type with no matching fragment at some level, for
    /// example a selector under a media field, returns none of its fields there.
    /// </summary>
    public class InetPageRequest : GraphQLRequest
    {
        /// <summary>
        /// Assigned only by the constructor, with no check, so a null or empty id reaches the
        /// server unchanged. The query declares the variable as String!, so under GraphQL rules a
        /// null value is rejected as a variable error before the page lookup runs. An empty string
        /// is a valid String and is passed on to the page lookup.
        /// </summary>
        public string PageId { get; }
        /// <summary>
        /// pageContentFields is the top level, and ContentFieldGroup is nested inside it four
        /// times, so fields are requested down to the fifth level. A group at that fifth level
        /// matches no fragment, so none of its children are requested. At every level, text and
        /// HTML fields select path and value, and selectors select path and selectedOptions. Media
        /// aliases __typename as type. Image and Video select id, url, height, width and mime
        /// types, while Document selects only url and mime types. So a document has no id or size
        /// in the response, even where an image beside it does.
        /// </summary>
        public override string Query => @"query GetPage($pageId: String!) {
                          page(pageId: $pageId) {
                            id
                            pageVersionScope {
                              title
                              pageContentFields {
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
                                    type: __typename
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
                                      url
                                      mediaVersions {
                                        mimetype
                                      }
                                    }
                                  }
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
                                        type: __typename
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
                                          url
                                          mediaVersions {
                                            mimetype
                                          }
                                        }
                                      }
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
                                            type: __typename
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
                                              url
                                              mediaVersions {
                                                mimetype
                                              }
                                            }
                                          }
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
                                                type: __typename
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
                                                  url
                                                  mediaVersions {
                                                    mimetype
                                                  }
                                                }
                                              }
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
                                                    type: __typename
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
                                                      url
                                                      mediaVersions {
                                                        mimetype
                                                      }
                                                    }
                                                  }
                                                }
                                                ... on ContentFieldSelector {
                                                  path
                                                  selectedOptions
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
        /// Creates a new anonymous object on each read and copies PageId into it at that moment.
        /// Its only member, pageId, has the same name as the single $pageId variable declared by
        /// the query. No count or offset is sent because the query takes none: page returns one
        /// object, not a list.
        /// </summary>
        public override object Variables => new { pageId = PageId };

        /// <summary>
        /// Takes the page id as given and reads no configuration. This differs from the content
        /// search requests, which take their structure and category ids from ConfigurationFacade.
        /// </summary>
        public InetPageRequest(string pageId)
        {
            // This is the only place PageId is written. After construction the request never
            // changes.
            PageId = pageId;
        }
    }
}
