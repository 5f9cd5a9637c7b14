/*
 * Declares the asynchronous JoinLife contract. Single articles, FAQs, the home header and themes
 * all come back as article types. Comments, answers, likes and reports follow the same shape as
 * the other section services. The article list is the only read with a cache flag, which defaults
 * to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IJoinLifeService
    {
        Task<ArticleContent> GetArticleAsync(JoinLifeArticleRequest request);

        Task<ArticleContentPage> GetArticlesListAsync(ArticlesRequest request, bool invalidateCache = false);

        /// <summary>
        /// FAQs come back as one ArticleContent, not a list.
        /// </summary>
        Task<ArticleContent> GetFaqsAsync(JoinLifeFaqsRequest request);

        Task<ArticleContent> GetHeaderHomeAsync(JoinLifeHomeHeaderRequest request);

        Task<bool> SendLikeAsync(JoinLifeLikeRequest request);

        Task<IList<ArticleComment>> GetCommentsAsync(JoinLifeCommentRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> SendLikeCommentAsync(JoinLifeLikeCommentRequest request);

        Task<ArticleContentPage> GetThemesAsync(JoinLifeThemesRequest request);

        IDictionary<string, string> GetHeaders();
    }
}
