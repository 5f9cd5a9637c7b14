/*
 * Pages through the current user's favourites, asking for each favourite's linked entity with
 * author, counters, tags, one comment and its full content fields. The request keeps a page window
 * in `Count` and `Offset`. The constructor starts at the first 14 items. `IncrementPage` moves the
 * window forward by one page, and `Variables` reads the current window each time it is built. A
 * caller therefore sends the request, calls `IncrementPage`, and sends the same instance again to
 * get the next page.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalFavouritesRequest : GraphQLRequest
    {
        /// <summary>
        /// Page size, 14 unless a caller changes it. `IncrementPage` adds the current value, so
        /// changing it mid-way changes how far the next step jumps.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Start position of the page. It is 0 after construction and grows only through
        /// `IncrementPage` or the public setter.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// `userFavourites` returns favourite records whose `entity` is read only through an inline
        /// fragment on `Content`. Entities of any other type therefore return none of these fields,
        /// only `id` and `entityId` at the record level. `comments(count: 1, offset: 0)` limits
        /// each item to at most one comment. Top-level media asks for `__typename` so the client
        /// can tell `Image`, `Video` and `Document` apart. Nested groups go three levels deep, and
        /// the innermost level only returns image and video media.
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

        /// <summary>
        /// `Count` and `Offset` are sent as decimal text, not JSON numbers. For example, `Count` 14
        /// and `Offset` 28 produce "14" and "28". The object is rebuilt on each read, so it always
        /// reflects the latest `Offset`.
        /// </summary>
        public override object Variables => new { count = Count + "", offset = Offset + "" };

        /// <summary>
        /// Starts at the first page of 14 favourites.
        /// </summary>
        public JournalFavouritesRequest()
        {
            Count = 14;
            Offset = 0;
        }

        /// <summary>
        /// Moves to the next page by adding `Count` to `Offset`. With the defaults, successive
        /// calls give 14, 28, 42 and so on. Nothing here detects the last page or caps the value,
        /// so the caller decides when to stop, for example when a page returns fewer items than
        /// `Count`.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
