/*
 * Declares the Logistics contract for a settable site: a menu tree, home articles, one article,
 * search, comments, answers, likes and reports, plus a synchronous header map. Unlike the other
 * sections, its search returns an ArticleContentPage and takes a cache flag, matching the home
 * article read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface ILogisticsService
    {
        string SiteID { get; set; }

        /// <summary>
        /// Takes only a request, with no ServiceConfiguration, like IJournalService.GetMenuTree.
        /// </summary>
        Task<PageTree> GetMenuTree(LogisticsMenuRequest request);

        Task<ArticleContentPage> GetArticlesAsync(LogisticsHomeRequest request, bool invalidateCache = false);

        Task<ArticleContent> GetArticleAsync(LogisticsArticleRequest request);

        Task<ArticleContentPage> GetArticlesByInputSearch(LogisticsArticleSearchRequest request, bool invalidateCache = false);

        IDictionary<string, string> GetHeaders();

        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> SendLikeAsync(LogisticsLikeRequest request);

        Task<bool> SendLikeCommentAsync(LogisticsLikeCommentRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

    }
}
