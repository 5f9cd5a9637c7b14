/*
 * Fetches a single content item by id. The reply covers its author and following state, publish
 * and create dates, like and comment counts, whether the user liked it, notified users, tags with
 * follow state, and the fields of its current version. The constructor stores the id, and
 * Variables sends it as $contentId.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FeedDetailRequest : GraphQLRequest
    {
        /// <summary>
        /// Has a public setter; a change after construction is used the next time Variables is
        /// read.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// Content fields are typed through __typename and inline fragments. Every field gives its
        /// path through IContentField, and text fields add their value. Media fields add a media
        /// object whose own __typename tells an Image from a Video; both carry id, url, width and
        /// height.
        /// </summary>
        public override string Query =>

        @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            author {
                              id
                              username
                              firstName
                              middleName
                              lastName
                              photoMedia
                              {
                                id
                                url
                              }
                              isSiteActivated
                              activatedSitesId
                              followingState
                            }
                            publishDate
                            createDate          
                            countLikes
                            defaultLanguage
                            countComments
                            notifiedUsers {
                              id
                              username
                              isSiteActivated
                              activatedSitesId
                            }
                            tags {
                              id
                              name
                              isFollowed
                            }
                            iLike                            
                            current {
                              title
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
                                      id
                                      url
                                      width
                                      height
                                    }
                                    ... on Video {
                                      id
                                      url
                                      width
                                      height
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// $contentId is declared String!, so under GraphQL rules a null ContentId makes the query
        /// invalid and no content comes back.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        public FeedDetailRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
