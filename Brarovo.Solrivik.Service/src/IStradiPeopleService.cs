using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage StradiPeople module.
    /// </summary>
    public interface IStradiPeopleService
    {
        #region Methods

        /// <summary>
        /// Get the Stradi People header.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<Header> </returns>
        Task<Header> GetHeaderAsync(StradiPeopleHeaderRequest request, bool invalidateCache);

        /// <summary>
        /// Get the articles of Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<ArticleContentPage> </returns>
        Task<ArticleContentPage> GetArticlesAsync(StradiPeopleArticlesRequest request, bool invalidateCache);


        /// <summary>
        /// Get an article of Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ArticleContent> </returns>
        Task<ArticleContent> GetArticleAsync(StradiPeopleArticleRequest request);

        /// <summary>
        /// Get articles by input search text.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IEnumerable<ArticleContent>> </returns>
        Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(StradiPeopleArticleSearchRequest request);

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
        /// Send a comment to Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<ArticleComment> </returns>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        /// <summary>
        /// Send an answer to Stradi People comment.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<ArticleAnswer> </returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Removes a comment from a Stradi People article.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Removes a answer from a Stradi People comment.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);

        /// <summary>
        /// Send a like to an article of Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> SendLikeAsync(StradiPeopleLikeRequest request);

        /// <summary>
        /// Send a like to a comment of an article of Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<bool> </returns>
        Task<bool> SendLikeCommentAsync(StradiPeopleLikeCommentRequest request);

        /// <summary>
        /// Make a report about an comment in an article of Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        /// <summary>
        /// Make a report about an answer in an article of Stradi People.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        /// <summary>
        /// Get all headers.
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetHeaders();
        #endregion

    }
}
