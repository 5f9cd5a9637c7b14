using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service to Inquietos
    /// </summary>
    public interface IInquietosService
    {
        /// <summary>
        /// Gets the inquietos list asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The inquietos article page asynchronous.</returns>
        Task<ArticleContentPage> GetInquietosListAsync(InquietosListRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the inquietos detail asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The inquietos detail asynchronous.</returns>
        Task<InquietoDetail> GetInquietosDetailAsync(InquietosDetailRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the comments asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Eomments paginated list</returns>
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        /// <summary>
        /// Sends the comment asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The sended comment</returns>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        /// <summary>
        /// Removes the comment asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Boolean that represents if  the delete operation was succeded</returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Gets the answers asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Paginated list of answers</returns>
        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        /// <summary>
        /// Sends the answer to comment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The sended answer to parent comment</returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Removes the answer asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Boolean that represents if the delete operation was succeded</returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        /// <summary>
        /// Sends the like asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Boolean that represents if the send like operation was succeded</returns>
        Task<bool> SendLikeAsync(ArticleLikeRequest request);

        /// <summary>
        /// Sends the report asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Report result</returns>
        Task<ReportContent> SendReportAsync(ArticleReportCommentRequest request);
    }
}
