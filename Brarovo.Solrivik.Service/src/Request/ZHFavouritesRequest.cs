/*
 * Builds a paged query for favourites, returning each favourite's id and entity id and, when the
 * entity is a content item, its full details. Paging is a window of 14 items starting at offset 0.
 * IncrementPage moves the window by Count, and because Count and Offset have public setters,
 * callers can also set or rewind it directly. Variables is rebuilt from the current properties on
 * every read, so changes take effect on the next send.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// The class holds only paging state. Each send reads Count and Offset as they are at that
    /// moment, so a caller that increments between sends walks the list page by page.
    /// </summary>
    public class ZHFavouritesRequest : GraphQLRequest
    {
        /// <summary>
        /// The setter is public, so callers can change the page size. A value of 0 makes
        /// IncrementPage leave Offset where it is.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// The setter is also public, and setting it to 0 goes back to the first page.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// The query sends no user id, so the list is whatever userFavourites yields for the
        /// request as sent. Only entities of type Content fill the inline fragment, and other
        /// entity types come back without those fields. For each content, comments(count: 1,
        /// offset: 0) brings at most one comment, with its author's username, tags and notified
        /// users, whatever countComments says. Groups follow the same tree as in ZHArticlesRequest,
        /// and top-level media names its type through __typename.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!) {
                          userFavourites(count: $count, offset: $offset) {
                            id
                            entityId
                            entity{
                              ... on Content{
                                 id
                                 structureId
                                 author {
                                    id
                                    username
                                    firstName
                                    photoMedia {
                                        id
                                        url
                                    }
                                  }
                                  defaultLanguage
                                  publishDate
                                  allowsLikes
                                  countLikes
                                  countComments
                                  allowsComments
                                  iLike
                                  iFavourite
                                  tags {
                                    id
                                    name
                                  }
                                  comments(count: 1, offset: 0) {
                                    value
                                    author {
                                      username
                                    }
                                    tags {
                                      id
                                      name
                                    }
                                    notifiedUsers {
                                      id
                                      username
                                      isSiteActivated
                                      activatedSitesId
                                    }
                                  }
                                  contentVersionScope {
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
                            ";

        public override object Variables 
        {
            get
            {
            // Count and Offset are sent as strings, so a second page sends count "14" and offset
            // "14".
            return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString()
                };
            }

        }

        /// <summary>
        /// The window size of 14 is fixed here rather than taken from GenericUtils.GetPageSize, as
        /// the article and challenge lists do.
        /// </summary>
        public ZHFavouritesRequest()
        {
            Count = 14;
            Offset = 0;
        }

        public void IncrementPage()
        {
            // The offsets run 0, 14, 28, 42. If a caller sets Count to 7 in between, the next step
            // adds 7 instead.
            Offset = Offset + Count;
        }
    }
}
