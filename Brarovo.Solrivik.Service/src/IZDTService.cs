using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using System.Threading;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage ZDT module.
    /// </summary>
    public interface IZDTService
    {
        #region Methods

        /// <summary>
        /// Get ZDT bubbles list.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> GetBubblesAsync(ZDTBubblesRequest request, bool invalidateCache = false);

        /// <summary>
        /// Get ZDT week list.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> GetArticlesAsync(ZDTArticlesRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets number of posts according to parameters defined by ZDTPostCountRequest
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<int> </returns>
        Task<int> GetPostCountAsync(ZDTPostCountRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the posts according to parameters defined by ZDTPostsByChannelRequest.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> GetPostsByChannelAsync(ZDTPostsByChannelRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the posts according to parameters defined by ZDTPostsAdvanceRequest
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> GetPostsAsync(ZDTPostsAdvanceRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the posts according to parameters defined by ZDTHomeRequest
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> GetAllAsync(ZDTHomeRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the posts according to parameters defined by ZDTSearchRequest
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> SearchAllAsync(ZDTSearchRequest request, bool invalidateCache = false);

        /// <summary>
        /// Get a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ZDTContent> </returns>
        Task<ZDTContent> GetArticleAsync(ZDTArticleRequest request);

        /// <summary>
        /// Get the weekly ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ZDTContent> </returns>
        Task<ZDTContent> GetWeeklyAsync(ZDTWeeklyRequest request);

        /// <summary>
        /// Gets a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ZDTContent> </returns>
        Task<ZDTContent> GetPostAsync(ZDTPostRequest request);

        /// <summary>
        /// Gets a ZDT dynamic component article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ZDTContent> </returns>
        Task<ZDTContent> GetDynamicArticleAsync(ZDTComponentRequest request);

        /// <summary>
        /// Gets the comments in a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IList<ArticleComment>> </returns>
        Task<IList<ArticleComment>> GetCommentsAsync(ZDTCommentRequest request);

        /// <summary>
        /// Gets a ZDT comment's answers.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IList<ArticleAnswer>> </returns>
        Task<IList<ArticleAnswer>> GetAnswersAsync(ZDTAnswerRequest request);

        /// <summary>
        /// Publish a comment in a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<ArticleComment> </returns>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        /// <summary>
        /// Publish an answer in a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<ArticleAnswer> </returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Delete a comment in a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Delete an answer to a ZDT comment.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        /// <summary>
        /// Adds/removes a like to a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> SendLikeAsync(ZDTLikeRequest request);

        /// <summary>
        /// Adds/removes a like to a comment or answer of a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> SendLikeCommentAsync(ZDTLikeCommentRequest request);

        /// <summary>
        /// Report a comment of a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        /// <summary>
        /// Report an answer of a ZDT article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        /// <summary>
        /// Get a list of Posts by hashtag
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ZDTContentPage> </returns>
        Task<ZDTContentPage> GetPostsByHashtagAsync(ZDTPostsByHashTagRequest request);

        /// <summary>
        /// Get a hashtag by URI
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<Tag> </returns>
        Task<Tag> GetTagAsync(ZDTHashTagRequest request);

        /// <summary>
        /// Get a list of hashtags under a parent hashtag
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="cancellationToken">Cancellation token to support task cancellation</param>
        /// <returns> A Task<IList<Tag>> </returns>
        Task<IList<Tag>> GetTagsAsync(ZDTHashTagRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the ZDT favourite resources.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<IList<ZDTFavourite>></returns>
        Task<IList<ZDTFavourite>> GetFavouritesAsync(ZDTFavouritesRequest request);

        /// <summary>
        /// Adds a ZDT favourite resource.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> SendFavouriteAsync(ZDTAddFavouriteRequest request);

        /// <summary>
        /// Removes a ZDT favourite resource.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> RemoveFavouriteAsync(ZDTRemoveFavouriteRequest request);

        /// <summary>
        /// Return all headers needed for the service in the current instance.
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetHeaders();
        
        #endregion
    }
}
