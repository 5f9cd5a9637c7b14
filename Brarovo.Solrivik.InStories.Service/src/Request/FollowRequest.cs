/*
 * Builds the mutation that adds the user with the given id as a friend and asks back only the id
 * of the resulting record; the id is sent as the userId variable.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FollowRequest : GraphQLRequest
    {
        #region Properties
        public string UserId { get; set; }

        public override string Query => @"mutation($userId:String!)
                {
                  addFriend(userId:$userId)
                  {
                    id
                  } 
                }";

        public override object Variables =>
            new
            {
                userId = UserId
            };
        #endregion

        #region Constructor
        public FollowRequest(string userId)
        {
            UserId = userId;
        }
        #endregion
    }
}
