/*
 * Declares the News contract: article pages, a single article, reading, sending and removing
 * comments and answers, likes, reports and a synchronous header map. Likes use News request types.
 * Comments, answers and reports reuse the shared Article request types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface INewsService
    {
        /// <summary>
        /// The cache flag has no default here, unlike the Logistics article reads, so every caller
        /// must pass it.
        /// </summary>
        Task<ArticleContentPage> GetArticlesAsync(NewsArticlesRequest request, bool invalidateCache);

        Task<ArticleContent> GetArticleAsync(NewsArticleRequest request);

        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> SendLikeAsync(NewsLikeRequest request);

        Task<bool> SendLikeCommentAsync(NewsLikeCommentRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        IDictionary<string, string> GetHeaders();
    }
}
