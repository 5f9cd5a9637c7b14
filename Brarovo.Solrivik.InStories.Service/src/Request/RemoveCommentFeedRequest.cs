/*
 * Deletes one comment by id through deleteComment, which has no selection set and so returns a
 * scalar. $id is non-null, so CommentId must be set.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class RemoveCommentFeedRequest : GraphQLRequest
    {
        public string CommentId { get; set; }

        public override string Query => @"mutation ($id: String!)
                {
                  deleteComment(id: $id)
                }";

        public override object Variables => new
        {
            id = CommentId
        };

        public RemoveCommentFeedRequest(string commentId)
        {
            CommentId = commentId;
        }
    }
}
