/*
 * Declares the asynchronous EuSou article and comment contract: a page of articles, one article,
 * search, comments and answers, and sending or removing comments, answers, likes and reports. Most
 * calls reuse shared request types such as ArticleCommentRequest. Only the single-article and
 * search reads take EuSou-specific requests.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IEuSouService
    {
        Task<ArticleContentPage> GetArticlesAsync(ArticlesRequest request, bool invalidateCache);

        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> SendLikeAsync(ArticleLikeRequest request);

        /// <summary>
        /// Takes the same ArticleLikeRequest type as SendLikeAsync. The other sections that have a
        /// comment like use a separate request type for it.
        /// </summary>
        Task<bool> SendLikeCommentAsync(ArticleLikeRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        IDictionary<string, string> GetHeaders();

        Task<ArticleContent> GetArticleAsync(EuSouArticleRequest request);

        Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(EuSouArticleSearchRequest request);
    }
}
