/*
 * Contract for an article area: a header, a page of articles, single articles and search results,
 * plus a comment thread with answers, likes, comment likes, reports and removals. Every member is
 * asynchronous except GetHeaders, which returns a string-to-string dictionary synchronously.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IRenvalorService
    {
        /// <summary>
        /// Here invalidateCache has no default, unlike in GetChallengesAsync, so it must be passed
        /// for both the header and the articles call.
        /// </summary>
        Task<Header> GetHeaderAsync(RenvalorHeaderRequest request, bool invalidateCache);
        Task<ArticleContentPage> GetArticlesAsync(RenvalorArticlesRequest request, bool invalidateCache);
        Task<ArticleContent> GetArticleAsync(RenvalorArticleRequest request);
        Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(RenvalorArticleSearchRequest request);
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);
        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);
        Task<bool> SendLikeAsync(RenvalorLikeRequest request);
        Task<bool> SendLikeCommentAsync(RenvalorLikeCommentRequest request);
        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);
        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);
        IDictionary<string, string> GetHeaders();
    }
}
