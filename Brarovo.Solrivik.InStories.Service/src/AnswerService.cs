/*
 * Fetches answers, deletes an answer and posts a reply. Each call passes its request and the name
 * of the result node to PostAsync without a ServiceConfiguration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class AnswerService : InStoriesBaseServiceQL, IAnswerService
    {
        private readonly string ANSWERS_NODE = "answers";
        private readonly string ANSWER_NODE = "answer";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        /// <summary>
        /// Despite the method name, this reads Answer items from the "answers" node.
        /// </summary>
        public Task<IList<Answer>> GetCommentsFeedAsync(AnswerRequest request)
        {
            return PostAsync<IList<Answer>>(request, ANSWERS_NODE);
        }

        public Task<bool> RemoveAnswerAsync(RemoveAnswerRequest request)
        {
            // The boolean comes straight from the deleteAnswer node's value.
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }

        public async Task<Answer> SendReplyAsync(SendAnswerRequest request)
        {
            return await PostAsync<Answer>(request, ANSWER_NODE);
        }
    }
}
