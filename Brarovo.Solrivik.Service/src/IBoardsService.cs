using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Boards service
    /// </summary>
    public interface IBoardsService
    {
        /// <summary>
        /// Gets the paginated boards asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <param name="cancellationToken">Task cancellation token, optional</param>
        /// <returns>The kioskos article page asynchronous.</returns>
        Task<ArticleContentPage> GetBoardsPageAsync(BoardsRequest request, bool invalidateCache = false, CancellationToken? cancellationToken = null);

        /// <summary>
        /// Gets the board article asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The article kioskos</returns>
        Task<ArticleContent> GetBoardArticleAsync(BoardArticleRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the board event asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The article kioskos</returns>
        Task<ArticleContent> GetBoardEventAsync(BoardEventRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the comments asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The comments by articleId</returns>
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        /// <summary>
        /// Gets the answers asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The answers by commentId</returns>
        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        /// <summary>
        /// Adds the comment asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The added comment</returns>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        /// <summary>
        /// Sends the answer to comment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The answer to a parent comment</returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Removes the comment asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Deleted comments</returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Removes the answer asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Deleted answer</returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        /// <summary>
        /// Gets the boards categories asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Categories paginated list</returns>
        Task<IList<Category>> GetBoardsCategoriesAsync(BoardsCategoriesRequest request);

        /// <summary>
        /// Gets the headers.
        /// </summary>
        /// <returns>The request maked headers</returns>
        IDictionary<string, string> GetHeaders();
    }
}
