/*
 * Builds a paged query for the users a given user follows, returning for each the destination
 * user's profile summary and the follow records in both directions. Paging state lives in Count
 * and Offset: the public constructor starts at offset 0 with GenericUtils.GetPageSize() as page
 * size, IncrementPage moves to the next page and Reset returns to the first. Variables is rebuilt
 * from the current values on every read, so it always carries the current page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FollowedRequest : GraphQLRequest
    {
        #region Properties
        public string UserId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query => @"query ($userId: String!, $count: Int!, $offset: Int!) {
                          followed(userId: $userId, count: $count, offset: $offset) {
                            userDestination {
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

        /// <summary>
        /// Count and Offset go out as their ToString() text, e.g. 20 becomes "20".
        /// </summary>
        public override object Variables =>
        new
        {
            userId = UserId,
            count = Count.ToString(),
            offset = Offset.ToString()
        };
        #endregion

        #region Constructors
        private FollowedRequest(int count, int offset, string userId)
        {
            Count = count;
            Offset = offset;
            UserId = userId;
        }

        public FollowedRequest(string userId) : this(GenericUtils.GetPageSize(), 0, userId)
        {
        }
        #endregion

        #region Utils functions
        public void Reset()
        {
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
        }
        /// <summary>
        /// Advances by one page: with a page size of 20, successive offsets are 0, 20, 40.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }
        #endregion
    }
}
