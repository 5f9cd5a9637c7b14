/*
 * Fetches one content item by id with the deepest field tree of these requests. Besides counters,
 * like and favourite flags and tag names, it walks contentFields through five nested levels so
 * that nested text, HTML, selector and media values can be read. The content id, fixed at
 * construction, is the only input and is sent as the single $contentId variable. There is no
 * paging state, so one instance can be sent any number of times with the same result shape.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Immutable after construction: ContentId has only a getter, Query returns a constant string,
    /// and Variables builds a new object from ContentId on every read. HTML fields are requested at
    /// every level. __typename is requested on the outer field list, on the fourth and fifth field
    /// lists, and on media at every level except the second. That lets a reader tell Image, Video
    /// and Document apart, since they share keys such as url and mediaVersions.
    /// </summary>
    public class ZDTComponentRequest : GraphQLRequest
    {
        /// <summary>
        /// Passed unchanged into $contentId, which the query declares as String!. Under GraphQL
        /// rules a null here makes the server reject the variables instead of running the query.
        /// </summary>
        public string ContentId { get; }

        public override string Query
        {
			// Document media carries different keys by level. Levels one, four and five ask for
			// id, path and url, while levels two and three ask only for url and mimetypes, so code
			// reading documents from inner groups cannot count on id or path. Image and Video ask
			// for id, url, width, height and mimetypes at every level.
			get
			{
                // Counting the list under contentVersionScope as level one, a ContentFieldGroup at
                // levels one to four opens the next level. Level five has no group fragment, so a
                // group appearing there returns only its __typename. ContentFieldSelector, with
                // selectedOptions, is requested only at level three, so selector fields at any
                // other level come back without selector data.
                return @"query ($contentId: String!) {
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
                                  __typename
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
                              }
                            }
                        }";
            }
        }

		/// <summary>
		/// The property name must match $contentId in the query text. Renaming one without the
		/// other leaves the declared non-null variable unset, and the server then refuses the
		/// request.
		/// </summary>
		public override object Variables { get => new { contentId = ContentId }; }

		/// <summary>
		/// No check is made here; any string, including null or empty, is stored and later sent as
		/// is.
		/// </summary>
		public ZDTComponentRequest(string contentId)
        {
            ContentId = contentId;
        }
	}
}
