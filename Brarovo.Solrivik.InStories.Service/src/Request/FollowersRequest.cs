/*
 * Builds a paged query for the followers of a given user, reading each follower from userOrigin
 * with photo, names, following state and the follow records each way. The user id is fixed at
 * construction; Count and Offset change only through Reset, which goes back to offset 0 and
 * re-reads the page size from GenericUtils.GetPageSize(), and IncrementPage, which steps forward
 * one page. Variables is rebuilt on each read, so it reflects the latest page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FollowersRequest : GraphQLRequest
    {
        #region Properties
        public string UserId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query => @"query ($userId: String!, $count: Int!, $offset: Int!) {
                          followers(userId: $userId, count: $count, offset: $offset) {
                            userOrigin {
                              id
                              photoMedia {
                                id
                                url
                              }
                              username
                              firstName
                              middleName
                              lastName
                              followingState
                              myFollow {
                                id
                                validated
                              }
                              itsFollow {
                                id
                                validated
                              }
                            }
                          }
                        }";

        public override object Variables =>
            new
            {
                userId = UserId,
                count = Count.ToString(),
                offset = Offset.ToString()
            };
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so outside callers always start at offset 0 through the public constructor.
        /// </summary>
        private FollowersRequest(int count, int offset, string userId)
        {
            Count = count;
            Offset = offset;
            UserId = userId;
        }

        public FollowersRequest(string userId) : this(GenericUtils.GetPageSize(), 0, userId)
        {
        }
        #endregion

        #region Utils functions
        public void Reset()
        {
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
        }
        public void IncrementPage()
        {
            // Offset grows by Count on each call, e.g. with Count 20, three calls give offset 60.
            this.Offset += this.Count;
        }
        #endregion
    }
}
