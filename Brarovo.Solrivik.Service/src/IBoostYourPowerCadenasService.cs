/*
 * Asynchronous contract for a challenge area. It fetches landing and legal article content, a page
 * of challenges or a single challenge, and a comment thread with answers, likes, reports, removals
 * and terms acceptance. Each call takes its own request object. The add, report and remove calls
 * share the Article*Request types also taken by IRenvalorService.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IBoostYourPowerCadenasService
    {
        Task<ArticleContent> GetLandingAsync(BoostYourPowerCadenasLandingRequest request);
        Task<ArticleContent> GetLegalAsync(BoostYourPowerCadenasLegalRequest request);
        /// <summary>
        /// invalidateCache defaults to false when omitted.
        /// </summary>
        Task<BoostYourPowerCadenasContentPage> GetChallengesAsync(BoostYourPowerCadenasChallengesRequest request, bool invalidateCache = false);
        Task<BoostYourPowerCadenasContent> GetChallengeAsync(BoostYourPowerCadenasChallengeRequest request);
        /// <summary>
        /// This method and HasAcceptTermsChallengesAsync yield an int rather than a bool, so
        /// results are compared as numbers.
        /// </summary>
        Task<int> HasChallengesAsync(BoostYourPowerCadenasChallengesCountRequest request);
        Task<int> HasAcceptTermsChallengesAsync(BoostYourPowerCadenasFormTermsCountRequest request);
        Task<IList<ArticleComment>> GetCommentsAsync(BoostYourPowerCadenasCommentRequest request);
        Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request);
        Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request);
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);
        Task<IList<ArticleAnswer>> GetAnswersAsync(BoostYourPowerCadenasAnswerRequest request);
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);
        Task<bool> SendLikeCommentAsync(BoostYourPowerCadenasLikeCommentRequest request);
        Task<bool> AcceptTermsAndConditionsAsync(BoostYourPowerCadenasFormTermsRequest request);
    }
}
