using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage ZH module.
    /// </summary>
    public interface IZHService
    {
        #region Methods

        /// <summary>
        /// Get ZH header.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<Header> </returns>
        Task<Header> GetHeaderAsync(ZHHeaderRequest request, bool invalidateCache);

        /// <summary>
        /// Get ZH article list.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ArticleContentPage> </returns>
        Task<ArticleContentPage> GetArticlesAsync(ZHArticlesRequest request, bool invalidateCache);

        /// <summary>
        /// Get an article of ZH.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ArticleContent> </returns>
        Task<ArticleContent> GetArticleAsync(ZHArticleRequest request);

        /// <summary>
        /// Get articles by input search text.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IEnumerable<ArticleContent>> </returns>
        Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(ZHArticleSearchRequest request);

        /// <summary>
        /// Get comments
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IList<ArticleComment>> </returns>
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);

        /// <summary>
        /// Get answers for comment
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IList<ArticleAnswer>> </returns>
        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);

        /// <summary>
        /// Send a comment to ZH.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<ArticleComment> </returns>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        /// <summary>
        /// Send an answer to ZH comment.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<ArticleAnswer> </returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Removes a comment from a ZH article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Removes a answer from a ZH comment.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        /// <summary>
        /// Send a like to an article of ZH.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> SendLikeAsync(ZHLikeRequest request);

        /// <summary>
        /// Send a like to a comment of an article of ZH.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> SendLikeCommentAsync(ZHLikeCommentRequest request);

        /// <summary>
        /// Make a report about an comment in an article of ZH.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        /// <summary>
        /// Make a report about an answer in an article of ZH.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        /// <summary>
        /// Gets a Customer Care article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ArticleContentPage> </returns>
        Task<ArticleContentPage> GetCustomerCareArticleAsync(ZHCustomerCareRequest request, bool invalidateCache);

        /// <summary>
        /// Gets the ZH favourite resources.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<IList<Favourite>></returns>
        Task<IList<Favourite>> GetFavouritesAsync(ZHFavouritesRequest request);

        /// <summary>
        /// Adds a ZH favourite resource.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> SendFavouriteAsync(ZHAddFavouriteRequest request);

        /// <summary>
        /// Removes a ZH favourite resource.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> RemoveFavouriteAsync(ZHRemoveFavouriteRequest request);

        /// <summary>
        /// Return all headers needed for the service in the current instance.
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetHeaders();

        /// <summary>
        /// The subcategories of a ZH section.
        /// </summary>
        Task<CategoriesFather> GetSubcategoriesAsync(ZHSubcategoriesRequest request, bool invalidateCache = false);

        #endregion
    }
}
