/*
 * Wraps a GraphQL mutation that deletes one comment by id. deleteComment has no selection set, so
 * the result is a single scalar, and the id is the only variable.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleRemoveCommentRequest : GraphQLRequest
    {
        public string CommentId { get; private set; }
        public override string Query 
        { 
            get; 
        } = @"mutation ($id: String!)
                {
                  deleteComment(id: $id)
                }";
        public override object Variables
            => new
            {
                id = CommentId,
            };

        public ArticleRemoveCommentRequest(string commentId) : base()
        {
            CommentId = commentId;
        }
    }
}
