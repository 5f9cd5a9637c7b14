using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Fashion service. List, header and paged reads accept invalidateCache, while comments,
    /// answers, likes and reports always take request objects. RemoveAnswerAsync takes
    /// ArticleRemoveCommentRequest, not the answer request type used by the other services.
    /// </summary>
    public interface IFashionService
    {
        /// <summary>
        ///   Gets the advance fashion page asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The article content page asynchronous.</returns>
        Task<ArticleContentPage> GetAdvanceFashionPageAsync(FashionAdvanceRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the fashion page asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The articles content page.</returns>
        Task<ArticleContentPage> GetFashionPageAsync(FashionRequest request, bool invalidateCache = false);

        /// <summary>
        /// Sends the like asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Boolean that represents if  the like has been sended</returns>
        Task<bool> SendLikeAsync(ArticleLikeRequest request);

        /// <summary>
        /// Gets the detail asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The article content kioskos</returns>
        Task<ArticleContent> GetDetailAsync(FashionDetailRequest request);

        /// <summary>
        /// Gets the header asynchronous
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The fashion header</returns>
        Task<Header> GetFashionHeaderAsync(FashionHeaderRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the headers.
        /// </summary>
        /// <returns>Request headers</returns>
        IDictionary<string, string> GetHeaders();

        /// <summary>
        /// Gets the comments asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Comments paginated list</returns>
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        /// <summary>
        /// Sends the comment asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The sended comment</returns>
        Task<ArticleComment> SendCommentAsync(FashionAddCommentRequest request);

        /// <summary>
        /// Removes the comment asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Boolean that represents if felete operation was OK</returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Gets the answers asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Answers paginated list</returns>
        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        /// <summary>
        /// Sends the answer to comment.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Send answer to parent comment</returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Removes the answer asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Boolean that represents if answwer was deleted</returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Sends the report asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Report result</returns>
        Task<ReportContent> SendReportAsync(ArticleReportCommentRequest request);

        /// <summary>
        /// Gets the paginated fashion content.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>Paginated fashion content</returns>
        Task<ArticleContentPage> GetFashionContentPageAsync(FashionDetailsPaginatedRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the fashion summary for the request. It takes no invalidateCache flag, unlike the
        /// other fashion page reads.
        /// </summary>
        Task<FashionSummaryContent> GetFashionSummaryAsync(FashionSummaryRequest request);
    }
}
