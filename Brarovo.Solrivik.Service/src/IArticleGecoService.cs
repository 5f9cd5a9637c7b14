/*
 * Declares the asynchronous operations a content client offers for one site: reading the header,
 * article pages, single articles and category collections; reading, posting and removing comments
 * and answers; reporting comments; and sending likes. Only the header, article list and category
 * reads take an invalidateCache flag.
 */
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Contract for sending article likes on the site identified by SiteId.
    /// </summary>
    public interface IArticleGecoService
    {
        /// <summary>
        /// Settable, so the site an implementation targets can change between calls.
        /// </summary>
        string SiteId { get; set; }

        Task<bool> SendLikeAsync(ArticleLikeRequest request);

        Task<Header> GetHeaderAsync(HeaderRequest request, bool invalidateCache);

        Task<ArticleContentPage> GetArticlesAsync(ArticlesRequest request, bool invalidateCache);

        Task<ArticleContent> GetArticleAsync(ArticleRequest request);

        /// <summary>
        /// Unlike the header and article list reads, invalidateCache is optional here and defaults
        /// to false.
        /// </summary>
        Task<CategoriesFather> GetCollectionCategoriesAsync(CollectionCategoryRequest request, bool invalidateCache = false);

        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        Task<ReportComment> SendReportAsync(ArticleReportCommentRequest request);

        /// <summary>
        /// Returns the headers to attach to requests.
        /// </summary>
        IDictionary<string, string> GetHeaders();
    }
}
