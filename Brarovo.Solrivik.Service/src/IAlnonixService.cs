/*
 * Declares the asynchronous contract for one content section. Reads return the header, a page of
 * articles, one article, search results, comments, answers and favourites. Writes send or remove
 * comments, answers, likes, reports and favourites. Each operation takes its own request type, so
 * a caller builds one request object per call rather than passing loose ids.
 */
namespace Brarovo.Solrivik.Service
{
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Request;
    using Model.ContentGraphQL;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Alnonix header, articles, comments, likes, reports and favourites.
    /// </summary>
    public interface IAlnonixService
    {
        /// <summary>
        /// The boolean has no default, so each call site must choose it. Only this read and
        /// GetArticlesAsync take it.
        /// </summary>
        Task<Header> GetHeaderAsync(AlnonixHeaderRequest request, bool invalidateCache);

        Task<ArticleContentPage> GetArticlesAsync(AlnonixArticlesRequest request, bool invalidateCache);

        Task<ArticleContent> GetArticleAsync(AlnonixArticleRequest request);

        Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(AlnonixArticleSearchRequest request);

        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        /// <summary>
        /// Returns an ArticleComment rather than a bool, unlike the remove and like calls, which
        /// report only success.
        /// </summary>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> SendLikeAsync(AlnonixLikeRequest request);

        Task<bool> SendLikeCommentAsync(AlnonixLikeCommentRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        Task<IList<Favourite>> GetFavouritesAsync(AlnonixFavouritesRequest request);

        Task<bool> SendFavouriteAsync(AlnonixAddFavouriteRequest request);

        Task<bool> RemoveFavouriteAsync(AlnonixRemoveFavouriteRequest request);

        /// <summary>
        /// Synchronous, unlike every other member here; returns a string-to-string map.
        /// </summary>
        IDictionary<string, string> GetHeaders();
    }
}
