/*
 * Wraps a GraphQL mutation that adds a top-level comment to a content item. It returns the created
 * comment's id, creation time, text and author profile, and the content id and text are fixed in
 * the constructor.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleAddCommentRequest : GraphQLRequest
    {
        public string ContentId { get; private set; }
        public string Value { get; private set; }
        public override string Query 
        { 
            get; 
        } = @"mutation($comment:CommentInput)
                {
                  comment(comment:$comment)
                  {
                    id
                    createdAt
                    value
                    author 
                    {
                      id
                      username
                      firstName
                      middleName
                      lastName
                      photoMedia {
                        id
                        url
                      }
                    }
                  } 
                }";
        /// <summary>
        /// Both values are nested inside one comment object that maps to $comment, and the text
        /// goes under the key value.
        /// </summary>
        public override object Variables
            => new
            {
                comment = new
                {
                    contentId = ContentId,
                    value = Value
                }
            };

        public ArticleAddCommentRequest(
            string contentId,
            string comment) : base()
        {
            ContentId = contentId;
            Value = comment;
        }
    }
}
