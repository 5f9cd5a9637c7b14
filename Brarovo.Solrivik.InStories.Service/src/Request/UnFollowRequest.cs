/*
 * Builds the mutation that removes the user with the given id from friends, returning the id of
 * the affected record; the id is sent as the userId variable.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class UnFollowRequest : GraphQLRequest
    {
        #region Properties
        public string UserId { get; set; }
        public override string Query => @"mutation($userId:String!)
                {
                  deleteFriend(userId:$userId)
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
        public UnFollowRequest(string userId)
        {
            UserId = userId;
        }
        #endregion
    }
}
