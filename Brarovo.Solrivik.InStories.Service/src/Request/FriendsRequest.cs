/*
 * Builds a paged friends query with an optional text filter, returning for each friend the
 * destination user's username, names and photo. All three inputs come straight from the
 * constructor and have public setters, so a caller can change page or filter on the same instance
 * before the next send; there is no page-stepping helper here.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FriendsRequest : GraphQLRequest
    {
        #region Properties
        public int Count { get; set; }
        public int Offset { get; set; }
        public string Filter { get; set; }

        public override string Query => @"query($count:Int!,$offset:Int!,$filter:String)
                {
                  friends(count:$count,offset:$offset,filter:$filter)
                  {
                    userDestination
                    {
                      username,
                      firstName,
                      middleName,
                      lastName,
                      photoMedia {
                        id
                        url
                      }
                    }
                  } 
                }";

        public override object Variables =>
            new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                filter = Filter
            };
        #endregion

        #region Constructor
        public FriendsRequest(int count, int offset, string filter)
        {
            Count = count;
            Offset = offset;
            Filter = filter;
        }
        #endregion
    }
}
