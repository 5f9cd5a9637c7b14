/*
 * Builds the mutation that stops following a tag by id and requests no fields back; $tagId is
 * declared without !, so the query accepts a null TagId.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class UnFollowTagRequest : GraphQLRequest
    {
        #region Properties
        public string TagId { get; set; }

        public override string Query => @"mutation($tagId:String)
                {
                  unfollowTag(tagId:$tagId)
                }";

        public override object Variables =>
            new
            {
                tagId = TagId
            };
        #endregion

        #region Constructor
        public UnFollowTagRequest(string tagId)
        {
            TagId = tagId;
        }
        #endregion
    }
}
