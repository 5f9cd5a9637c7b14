/*
 * Asynchronous contract for answers, each operation taking its own request object. Reading yields
 * a list of Answer, sending a reply yields the created Answer, and removal reports success as a
 * bool.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IAnswerService
    {
        Task<IList<Answer>> GetCommentsFeedAsync(AnswerRequest request);

        Task<Answer> SendReplyAsync(SendAnswerRequest request);

        Task<bool> RemoveAnswerAsync(RemoveAnswerRequest request);
    } 
}
