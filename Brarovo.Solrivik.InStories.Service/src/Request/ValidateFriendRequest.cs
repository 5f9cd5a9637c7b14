/*
 * Builds the mutation that validates a follow record by its id and returns the updated record: its
 * mutual and validated flags and, for both users, profile summary, follow records each way,
 * following state and site activation data. The follow id is the only input, set by the
 * constructor and sent as followId.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class ValidateFriendRequest : GraphQLRequest
    {
        #region Properties
        /// <summary>
        /// Identifies the follow record, not a user; the mutation's argument is followId.
        /// </summary>
        public string FollowId { get; set; }
        /// <summary>
        /// Compared with FollowNotificationRequest, each user here also selects myFollow and
        /// itsFollow, which that query leaves out.
        /// </summary>
        public override string Query => @"mutation ($followId: String!) {
                          validateFriend(followId: $followId) {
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
                              myFollow{
                                id
                                validated
                              }
                              itsFollow{
                                id
                                validated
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
                              myFollow{
                                id
                                validated
                              }
                              itsFollow{
                                id
                                validated
                              }
                              followingState
                              isSiteActivated
                              activatedSitesId
                            }
                          }
                        }";

        /// <summary>
        /// Named followId to match $followId in Query.
        /// </summary>
        public override object Variables =>
            new
            {
                followId = FollowId
            };
        #endregion

        #region Constructor
        public ValidateFriendRequest(string followId)
        {
            FollowId = followId;
        }
        #endregion
    }
}
