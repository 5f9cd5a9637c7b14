/*
 * Declares the LogisticsLife contract: categories, article pages, single articles, comments,
 * answers, likes and reports, plus a synchronous header map. Reading comments and answers and
 * sending likes use LogisticsLife request types. Sending, removing and reporting comments and
 * answers reuse the shared Article request types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service
{
    public interface ILogisticsLifeService
    {        
        /// <summary>
        /// Returns one CategoriesFather object rather than a list. The cache flag defaults to
        /// false, as in GetArticlesAsync.
        /// </summary>
        Task<CategoriesFather> GetCategoriesAsync(LogisticsLifeCategoriesRequest request, bool invalidateCache = false);

        /// <summary>
        /// Article pages are read through a search request type rather than a plain list request.
        /// </summary>
        Task<ArticleContentPage> GetArticlesAsync(LogisticsLifeArticleSearchRequest request, bool invalidateCache = false);

        Task<ArticleContent> GetArticleAsync(LogisticsLifeArticleRequest request);

        IDictionary<string, string> GetHeaders();

        Task<IList<ArticleComment>> GetCommentsAsync(LogisticsLifeCommentRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(LogisticsLifeAnswerRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> SendLikeAsync(LogisticsLifeLikeRequest request);

        Task<bool> SendLikeCommentAsync(LogisticsLifeLikeCommentRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

    }
}
