/*
 * Posts an answer under a parent comment. ParentId and Comment have private setters, so only the
 * constructor sets them, and Variables sends the text as the value field of $answerInput. The
 * reply selects the same answer fields as AnswerRequest and as the answers nested in
 * CommentsFeedRequest, so the new answer has the shape of those already loaded.
 */
using Brarovo.Solrivik.Comun.Model;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class SendAnswerRequest : GraphQLRequest
    {
        public string ParentId { get; private set; }

        public string Comment { get; private set; }

        public override string Query => @"mutation ($answerInput: AnswerInput) {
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
                              isSiteActivated
                              activatedSitesId
                            }
                            userId
                            parentId
                            id
                            value
                            notifiedUsers {
                              id
                              username
                              isSiteActivated
                              activatedSitesId
                            }
                            tags {
                              id
                              name
                            }
                            createdAt
                          }
                        }";

        /// <summary>
        /// The C# name Comment maps to value here; renaming one side without the other changes what
        /// is sent.
        /// </summary>
        public override object Variables => new
        {
            answerInput = new
            {
                parentId = ParentId,
                value = Comment
            }
        };

        /// <summary>
        /// Neither argument is checked; a null is passed on as it is.
        /// </summary>
        public SendAnswerRequest(string parentId, string comment)
        {
            ParentId = parentId;
            Comment = comment;
        }
    }
}
