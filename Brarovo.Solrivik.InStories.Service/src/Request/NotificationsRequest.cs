/*
 * Builds the paged notifications query and holds its paging and filter state. Each notification
 * comes back with its id, read flag, type, creation date, target type and a target entity whose
 * shape depends on its GraphQL type: Answer, Follow, Comment, Like or Content. The public
 * constructor starts at offset 0 with GenericUtils.GetPageSize() items per page and takes the
 * unread-only flag and an optional type filter; IncrementPage and Reset then move through pages on
 * the same instance. Variables is rebuilt from the current property values on every read, so it
 * should be read after any paging change.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    /// <summary>
    /// Unlike the single-record requests in this folder, an instance here is kept and reused across
    /// pages: the filters and page size are fixed when it is built, and only Offset moves forward
    /// or back to zero. To page through a different filter, build a new instance, since OnlyNotRead
    /// and NotificationType have private setters and no method changes them.
    /// </summary>
    public class NotificationsRequest : GraphQLRequest
    {
        #region Properties
        /// <summary>
        /// Items per page. The public constructor and Reset both set it from
        /// GenericUtils.GetPageSize(); nothing else writes it, and IncrementPage adds it to Offset,
        /// so it is also the page step.
        /// </summary>
        public int Count { get; private set; }
        /// <summary>
        /// Items to skip before the page starts. It begins at 0, grows by Count on each
        /// IncrementPage and returns to 0 on Reset; it is never decremented, so there is no way to
        /// step back one page.
        /// </summary>
        public int Offset { get; private set; }
        /// <summary>
        /// Passed to the onlyNotRead argument of the query; set once by the constructor and false
        /// unless the caller asks otherwise.
        /// </summary>
        public bool OnlyNotRead { get; private set; }
        /// <summary>
        /// Optional type filter, sent inside the notificationSearchInput object of the query. The
        /// property has the same name as its enum type, which C# allows; in this class the name
        /// used as a value means the property, and in the constructor's parameter list it means the
        /// type. null means no type was given.
        /// </summary>
        public NotificationType? NotificationType { get; private set; }

        /// <summary>
        /// Reads the target through __typename and inline fragments, one per possible type. Answer,
        /// Comment and Like each select their author and the content they belong to, and that
        /// content repeats the Content shape: author, default language, publish date, like and
        /// comment counts, iLike, notified users, tags and the current version's fields. Follow
        /// selects both users with following state. Text fields yield value, media fields an Image
        /// or Video; every fragment except Content also asks for media width and height. A target
        /// type with no fragment here comes back with only __typename.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $onlyNotRead: Boolean, $notificationType: NotificationType) {
                          notifications(count: $count, offset: $offset, onlyNotRead: $onlyNotRead, notificationSearchInput : {notificationType: $notificationType}) {
                            id
                            read
                            type
                            createDate
                            targetEntityType
                            targetEntity {
                              __typename
                                ... on Answer {
                                        parentId
                                        userId
                                        author {
                                          id
                                          username
                                          firstName
                                          middleName
                                          lastName
                                          photoMedia {
                                            id
                                            url
                                          }
                                          isSiteActivated
                                          activatedSitesId
                                        }
                                        content {
                                          id
                                          author {
                                            id
                                            username
                                            firstName
                                            middleName
                                            lastName
                                            photoMedia {
                                                id
                                                url
                                            }
                                            isSiteActivated
                                            activatedSitesId
                                          }
                                          defaultLanguage
                                          publishDate
                                          countLikes
                                          countComments
                                          iLike
                                          notifiedUsers {
                                            id
                                            username
                                            isSiteActivated
                                            activatedSitesId
                                          }
                                          tags {
                                            id
                                            name
                                          }
                                          current {
                                            id
                                            contentFields {
                                              __typename
                                              ... on IContentField {
                                                path
                                              }
                                              ... on ContentFieldText {
                                                value
                                              }
                                              ... on ContentFieldMedia {
                                                media {
                                                  __typename
                                                  ... on Image {
                                                    url
                                                    width
                                                    height
                                                  }
                                                  ... on Video {
                                                    url
                                                    width
                                                    height
                                                  }
                                                }
                                              }
                                            }
                                          }
                                        }
                                      }
                              ... on Follow {
                                id
                                mutualFollow
                                validated
                                userOrigin {
                                  id
                                  username
                                  firstName
                                  middleName
                                  lastName
                                  photoMedia {
                                    id
                                    url
                                  }
                                  followingState
                                  isSiteActivated
                                  activatedSitesId
                                }
                                userDestination {
                                  id
                                  username
                                  firstName
                                  middleName
                                  lastName
                                  photoMedia {
                                    id
                                    url
                                  }
                                  followingState
                                  isSiteActivated
                                  activatedSitesId
                                }
                                
                              }
                              ... on Comment {
                                id
                                contentId
                                author {
                                  id
                                  username
                                  firstName
                                  middleName
                                  lastName
                                  photoMedia {
                                    id
                                    url
                                  }
                                  isSiteActivated
                                  activatedSitesId
                                }
                                contentId
                                
                                content{
                                  id
                                  author {
                                      id
                                      username
                                      firstName
                                      middleName
                                      lastName
                                      photoMedia {
                                        id
                                        url
                                      }
                                      isSiteActivated
                                      activatedSitesId
                                    }  
                                    defaultLanguage
                                    publishDate
                                    countLikes
                                    countComments
                                    iLike
                                    notifiedUsers {
                                        id
                                        username
                                        isSiteActivated
                                        activatedSitesId
                                    }
                                    tags {
                                        id
                                        name
                                    }
                                   current {
                                    id

                                    contentFields {
                                      __typename
                                          ... on IContentField {
                                            path
                                          }
                                          ... on ContentFieldText {
                                            value
                                          }
                                        ... on ContentFieldMedia {
                                        media {
                                          __typename
                                          ... on Image {
                                            url
                                            width
                                            height
                                          }
                                          ... on Video {
                                            url
                                            width
                                            height
                                          }
                                        }
                                        }
                                    }
                                  }
                                  
                                }

                              }
                              ... on Like {
                                id
                                author {
                                  id
                                  username
                                  firstName
                                  middleName
                                  lastName
                                  photoMedia {
                                    id
                                    url
                                  }
                                  isSiteActivated
                                  activatedSitesId
                                }
                                contentId
                                content{
                                  id
                                  author {
                                      id
                                      username
                                      firstName
                                      middleName
                                      lastName
                                      photoMedia {
                                        id
                                        url
                                      }
                                      isSiteActivated
                                      activatedSitesId
                                    }
                                  defaultLanguage
                                    publishDate
                                    countLikes
                                    countComments
                                    iLike
                                    notifiedUsers {
                                        id
                                        username
                                        isSiteActivated
                                        activatedSitesId
                                    }
                                    tags {
                                        id
                                        name
                                    }
                                  current {
                                    id
                                    contentFields {
                                      __typename
                                        ... on IContentField {
                                            path
                                          }
                                          ... on ContentFieldText {
                                            value
                                          }
                                        ... on ContentFieldMedia {
                                        media {
                                          __typename
                                          ... on Image {
                                            url
                                            width
                                            height
                                          }
                                          ... on Video {
                                            url
                                            width
                                            height
                                          }
                                        }
                                        }
                                    }
                                  }
                                  
                                }
                                
                              }
                              ... on Content {
                                id
                                author {
                                  id
                                  username
                                  firstName
                                  middleName
                                  lastName
                                  photoMedia {
                                    id
                                    url
                                  }
                                  isSiteActivated
                                  activatedSitesId
                                }
                                defaultLanguage
                                publishDate
                                countLikes
                                countComments
                                iLike
                                notifiedUsers {
                                    id
                                    username
                                    isSiteActivated
                                    activatedSitesId
                                }
                                tags {
                                    id
                                    name
                                }
                                current {
                                  id
                                  contentFields {
                                    __typename
                                        ... on IContentField {
                                            path
                                          }
                                          ... on ContentFieldText {
                                            value
                                          }
                                    ... on ContentFieldMedia {
                                      media {
                                        __typename
                                        ... on Image {
                                          url
                                        }
                                        ... on Video {
                                          url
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
        /// Built anew on each read from the current properties, so after IncrementPage the next
        /// read already carries the new offset. Count, Offset and OnlyNotRead are sent as
        /// ToString() text: Count 20 and Offset 40 become "20" and "40", and OnlyNotRead becomes
        /// "True" or "False". NotificationType goes out as the nullable enum value itself, or null
        /// when no filter was given.
        /// </summary>
        public override object Variables =>
                    new
                    {
                        count = this.Count.ToString(),
                        offset = this.Offset.ToString(),
                        onlyNotRead = this.OnlyNotRead.ToString(),
                        notificationType = this.NotificationType
                    };
        #endregion

        #region Constructor
        /// <summary>
        /// Takes the page size explicitly; private so that outside code always starts at offset 0
        /// through the public constructor below.
        /// </summary>
        private NotificationsRequest(int count, int offset, bool onlyNotRead, NotificationType? notificationType)
        {
            Count = count;
            Offset = offset;
            // Kept as given; the public constructor defaults it to false.
            OnlyNotRead = onlyNotRead;
            NotificationType = notificationType is null ? default : notificationType;
        }

        /// <summary>
        /// Both arguments are optional: new NotificationsRequest() asks for the first page with
        /// onlyNotRead false and no type filter, and new NotificationsRequest(true, t) asks for the
        /// first page with both filters set. The page size is read from GenericUtils.GetPageSize()
        /// once, here, and kept until Reset reads it again.
        /// </summary>
        public NotificationsRequest(bool onlyNotRead = false, NotificationType? notificationType = default) : this(GenericUtils.GetPageSize(), 0, onlyNotRead, notificationType)
        {
        }
        #endregion

        #region Utils functions
        /// <summary>
        /// Goes back to the first page and re-reads the page size, so a changed
        /// GenericUtils.GetPageSize() value takes effect from here on. OnlyNotRead and
        /// NotificationType are left as they were, so the same filtered list starts over.
        /// </summary>
        public void Reset()
        {
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
        }
        /// <summary>
        /// Moves to the next page by adding the page size to the offset: with Count 20, successive
        /// calls give offsets 20, 40, 60. It does not know whether the last page came back full or
        /// empty, so deciding when to stop paging is left to the caller; Offset is a plain int and
        /// keeps growing on every call.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }
        #endregion
    }
}
