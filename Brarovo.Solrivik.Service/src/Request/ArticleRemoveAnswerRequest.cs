/*
 * Wraps a GraphQL mutation that deletes one answer by id. deleteAnswer has no selection set, so
 * the result is a single scalar, and the id is the only variable.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleRemoveAnswerRequest : GraphQLRequest
    {
        public string AnswerId { get; private set; }
        public override string Query 
        { 
            get; 
        } = @"mutation ($id: String!)
                {
                  deleteAnswer(id: $id)
                }";
        public override object Variables
            => new
            {
                id = AnswerId,
            };

        public ArticleRemoveAnswerRequest(string answerId): base()
        {
            AnswerId = answerId;
        }
    }
}
