using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage ZCH module.
    /// </summary>
    public interface IZCHService
    {
        #region Methods

        /// <summary>
        /// Get the challenge landing.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns></returns>
        Task<ArticleContent> GetLandingAsync(ZCHLandingRequest request);

        /// <summary>
        /// Get the challenge legal content.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns></returns>
        Task<ArticleContent> GetLegalAsync(ZCHLegalRequest request);

        /// <summary>
        /// Get the challenge list.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns></returns>
        Task<ZCHContentPage> GetChallengesAsync(ZCHChallengesRequest request, bool invalidateCache = false);

        /// <summary>
        /// Gets the challenge's content. This service will return all of the content associated
        /// to a challenge.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns></returns>
        Task<ZCHContent> GetChallengeAsync(ZCHChallengeRequest request);

        /// <summary>
        /// Check if there's challenge list.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns></returns>
        Task<int> HasChallengesAsync(ZCHChallengesCountRequest request);

        /// <summary>
        /// Gets the count of challenges whose terms and conditions have been accepted.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns></returns>
        Task<int> HasAcceptTermsChallengesAsync(ZCHFormTermsCountRequest request);

        /// <summary>
        /// Get comments
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<IList<ArticleComment>> </returns>
        Task<IList<ArticleComment>> GetCommentsAsync(ZCHCommentRequest request);

        /// <summary>
        /// Make a report about a comment in a challenge.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);

        /// <summary>
        /// Make a report about an answer in a challenge.
        /// </summary>
        /// <param name="request">Service request.</param>
        /// <returns> A Task<ReportComment> </returns>
        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);

        /// <summary>
        /// Send a comment to a challenge.
        /// </summary>
        /// <param name="request">Request with information about the comment.</param>
        /// <returns>A Task<ArticleComment></returns>
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);

        /// <summary>
        /// Send an answer to a challenge comment.
        /// </summary>
        /// <param name="request">Request containing article, comment, answer and answer language information.</param>
        /// <returns>A Task<ArticleAnswer></returns>
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);

        /// <summary>
        /// Get answers for comment.
        /// </summary>
        /// <param name="request">Request containing article identifier, storeCode, comment identifier and publish date of the comment.</param>
        /// <returns>A Task<IList<ArticleAnswer>></returns>
        Task<IList<ArticleAnswer>> GetAnswersAsync(ZCHAnswerRequest request);

        /// <summary>
        /// Removes a comment from a challenge.
        /// </summary>
        /// <param name="request">Request containing article and comment identification.</param>
        ///  <returns>A Task<bool></returns>
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);

        /// <summary>
        /// Removes an answer from a challenge comment.
        /// </summary>
        /// <param name="request">Request containing article, comment and answer identification.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);


        /// <summary>
        /// Send a like/ unlike to a comment of a challenge.
        /// </summary>
        /// <param name="request">Request containing article, comment and answer identification and if it is a comment's like or answer's like and likes counter.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> SendLikeCommentAsync(ZCHLikeCommentRequest request);

        /// <summary>
        /// Accept the terms and conditions of challenge. 
        /// </summary>
        /// <param name="request">Request with challenge, store and user information.</param>
        /// <returns>A Task<bool></returns>
        Task<bool> AcceptTermsAndConditionsAsync(ZCHFormTermsRequest request);

        #endregion
    }
}
