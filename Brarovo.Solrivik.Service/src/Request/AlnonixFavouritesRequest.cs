/*
 * Builds a paged GraphQL read of the current user's favourites. For each favourite it returns its
 * id and entity id, and, when the entity is a Content item, that content in detail. Count and
 * Offset have public setters, so callers can jump to any page or change the page size directly.
 * IncrementPage steps by whatever Count holds at that moment, and Variables reads both values each
 * time it is evaluated.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// For Content entities the query returns the author with photo, the default language, publish
    /// date, like and comment counters with their allow flags, the user's flags, tag ids and names,
    /// and only the first comment (count 1, offset 0) with its author, tags and notified users. The
    /// field tree is read up to three group levels deep. __typename is requested for top-level
    /// media only, so deeper media must be recognised from the fields returned.
    /// </summary>
    public class AlnonixFavouritesRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int
            Count
        {
            get;
            // Public setter: changing Count between pages also changes the step size that the next
            // IncrementPage uses.
            set;
        }
        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public int
            Offset
        {
            get;
            // Public setter: a caller may set any offset, including one past the end of the list,
            // and the request will be sent as is.
            set;
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
            Query =>
            @"query ($count: Int!, $offset: Int!) {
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
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override object
            Variables =>
            new
            {
                count = Count.ToString(),
                offset = Offset.ToString()
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="AlnonixFavouritesRequest"/> class.
        /// </summary>
        public AlnonixFavouritesRequest()
        {
            // The first page asks for 14 favourites. This value is fixed here and not taken from
            // the shared page size setting.
            Count = 14;
            // Reading always starts at the first favourite.
            Offset = 0;
        }

        /// <summary>
        /// Increments the page.
        /// </summary>
        public void IncrementPage()
        {
            // With the default Count of 14, successive calls give offsets 14, 28 and 42.
            Offset += Count;
        }

    }
}
