/*
 * Pages through the current user's favourites, twenty at a time by default. For each favourite it
 * asks for its own id, the id of the favoured entity and, when that entity is a Content, a
 * feed-style view of it: author, counters, flags, tags, one comment and three levels of content
 * fields. No user id is sent, so the server decides whose favourites come back. Callers read a
 * page, call IncrementPage and send again; Variables is rebuilt on each read, so it follows the
 * new Offset.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTFavouritesRequest : GraphQLRequest
    {
        /// <summary>
        /// Count and Offset have public setters, so a caller may change the page size or jump to
        /// any offset between sends. IncrementPage steps by whatever Count holds at that moment.
        /// </summary>
        public int Count { get; set; }
        public int Offset { get; set; }

        public override string Query
        {
			// The top field list takes text, HTML and media. A group opens a second list with
			// text, HTML and media, whose documents have only url and mimetypes. A group inside
			// that opens a third list taking only Image and Video media, so any other field there
			// comes back as an empty object.
			get
			{
                // entity is selected only through an inline fragment on Content. Under GraphQL
                // rules a favourite whose entity has another type returns an entity with none of
                // these fields. comments(count: 1, offset: 0) yields at most one comment per
                // content, with the author's username, its tags and its notified users, and sets
                // no order.
                return @"query ($count: Int!, $offset: Int!) {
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
            }
        }

		/// <summary>
		/// Count and Offset are sent in their string forms, for example "20" and "40".
		/// </summary>
		public override object Variables { get => new { count = Count.ToString(), offset = Offset.ToString() }; }

		/// <summary>
		/// The first page is Offset 0 with Count 20.
		/// </summary>
		public ZDTFavouritesRequest()
        {
            Count = 20;
            Offset = 0;
        }

        /// <summary>
        /// Adds Count to Offset, so from 0 the calls give 20, 40, 60. Nothing here stops at the end
        /// of the list; the caller must notice a short or empty page.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
