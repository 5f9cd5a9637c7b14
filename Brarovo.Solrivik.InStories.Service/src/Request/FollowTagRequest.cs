/*
 * Builds the mutation that follows a tag by id and returns the id of the result; $tagId is
 * declared without !, so the query itself allows TagId to be null.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FollowTagRequest : GraphQLRequest
    {
        #region Properties
        public string TagId { get; set; }

        public override string Query => @"mutation($tagId:String)
                {
                  followTag(tagId:$tagId)
                  {
                    id
                  } 
                }";

        public override object Variables =>
            new
            {
                tagId = TagId
            };
        #endregion

        #region Constructor
        public FollowTagRequest(string tagId)
        {
            TagId = tagId;
        }
        #endregion
    }
}
