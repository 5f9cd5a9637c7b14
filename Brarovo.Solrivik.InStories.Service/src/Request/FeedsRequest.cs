/*
 * Builds the main feed query: cursor-paged contents, limited by searchTerms to one site. For each
 * node it asks for the author with following state, dates, like and comment counts, a one-comment
 * preview, and whether the user liked it. It also asks for notified users, tags with follow state,
 * and all content fields, both text and media. Count is fixed from GenericUtils.GetPageSize();
 * After starts null or at a given cursor, moves with NextPage and is cleared by Reset.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FeedsRequest : GraphQLRequest
    {
        /// <summary>
        /// Set once by the private constructor, so a different page size needs a new instance.
        /// </summary>
        public int Count { get; }

        public string After { get; private set; }

        /// <summary>
        /// comments(count: 1, offset: 0) returns only the first comment of each content item, with
        /// its text, author name, tags and notified users. The full comment list is what
        /// CommentsFeedRequest pages through.
        /// </summary>
        public override string Query => @"query ($count: Int, $after: String, $searchTerms: ContentSearchTerms!) {
                  contents(count: $count, after: $after, searchTerms: $searchTerms) {
                    nodes {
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
                      defaultLanguage
                      publishDate
                      createDate
                      countLikes
                      countComments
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
                        isFollowed
                      }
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
                    pageInfo {
                      hasNextPage
                      nextCursor
                    }
                  }
                }";

        /// <summary>
        /// The site id is read from ConfigurationFacade.Configuration.InStories["structureId"]
        /// every time Variables is read, so a change to that configuration reaches the next
        /// request. $searchTerms is non-null in the query, and this object is always sent for it.
        /// </summary>
        public override object Variables => new
        {
            count = Count.ToString(),
            after = After,
            searchTerms = new
            {
                siteId = ConfigurationFacade.Configuration.InStories["structureId"].ToString()
            }
        };

        private FeedsRequest(int count)
        {
            Count = count;
        }

        public FeedsRequest() : this(GenericUtils.GetPageSize())
        {
        }

        /// <summary>
        /// Starts from a known cursor rather than the first page, with the same page size as the
        /// parameterless constructor.
        /// </summary>
        public FeedsRequest(string after) : this()
        {
            After = after;
        }

        public void Reset()
        {
            After = null;
        }

        /// <summary>
        /// Pass the nextCursor from the last reply's pageInfo; Reset sets After back to null for
        /// the first page.
        /// </summary>
        public void NextPage(string after)
        {
            After = after;
        }
    }
}
