/*
 * Wraps a GraphQL mutation that posts a reply to an existing comment. It asks back for the new
 * answer's id, text, creation time, parent and user ids, and the author's profile with photo. Both
 * inputs are set once in the constructor and cannot change afterwards.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleAddAnswerToCommentRequest : GraphQLRequest
    {
        public string ParentId { get; private set; }
        public string Comment { get; private set; }
        public override string Query
        {
            get;
        } = @"mutation ($answerInput: AnswerInput) {
                          answer(answer: $answerInput) {
                            author {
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
                            userId
                            parentId
                            id
                            value
                            createdAt
                          }
                        }";
        /// <summary>
        /// The variables object has a single key, answerInput, that holds parentId and value; this
        /// matches the mutation's one $answerInput argument. The constructor's comment text is sent
        /// under the name value.
        /// </summary>
        public override object Variables
            => new
            {
                answerInput = new
                {
                    parentId = ParentId,
                    value = Comment
                }
            };

        public ArticleAddAnswerToCommentRequest(string parentId, string comment) : base()
        {
            ParentId = parentId;
            Comment = comment;
        }
    }
}
