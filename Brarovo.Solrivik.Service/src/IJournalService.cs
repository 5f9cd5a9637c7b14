/*
 * Declares the Journal contract: header, menu tree, articles, search, comments, answers, likes,
 * reports and favourites. It pairs the comment and report calls of the other sections with
 * favourites, as IAlnonixService does, and a menu tree of its own. It has no comment-like call.
 */
namespace Brarovo.Solrivik.Service
{
    using Brarovo.Solrivik.Service.Model;
    using Model.ContentGraphQL;
    using Request;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IJournalService
    {
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> SendLikeAsync(ArticleLikeRequest request);

        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<IList<Favourite>> GetFavouritesAsync(JournalFavouritesRequest request);

        Task<bool> SendFavouriteAsync(JournalAddFavouriteRequest request);

        Task<bool> RemoveFavouriteAsync(JournalRemoveFavouriteRequest request);

        /// <summary>
        /// Unlike IInetGecoMenuService.GetMenuTree, this takes no ServiceConfiguration.
        /// </summary>
        Task<PageTree> GetMenuTree(JournalMenuRequest request);

        IDictionary<string, string> GetHeaders();

        Task<ArticleContent> GetArticleAsync(JournalArticleRequest request);

        Task<ArticleContentPage> GetArticlesAsync(JournalArticlesRequest request, bool invalidateCache);

        Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(JournalArticleSearchRequest request);

        /// <summary>
        /// The header request is the generic HeaderRequest, not a Journal-specific type, and the
        /// flag has no default.
        /// </summary>
        Task<Header> GetHeaderAsync(HeaderRequest request, bool invalidateCache);
    }
}
