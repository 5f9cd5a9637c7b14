using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Services to manage ZCH content
    /// </summary>
    public class ZCHService : BaseQLService, IZCHService
    {
        #region Constants
        /// <summary>Node name to retrieve contents</summary>
        private readonly string CONTENTS_NODE = "contents";

        /// <summary>Node name to retrieve content detail</summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        /// <summary> Nodo name to retrieve comments </summary>
        private readonly string COMMENTS_NODE = "comments";

        /// <summary> Nodo name to retrieve user answer </summary>
        private readonly string ANSWERS_NODE = "answers";

        /// <summary> Nodo name to send comment </summary>
        private readonly string COMMENT_NODE = "comment";

        /// <summary> Nodo name to send user answer </summary>
        private readonly string ANSWER_NODE = "answer";
        /// <summary>
        /// Node name to retrieve the challenges number
        /// </summary>
        private readonly string DATA_NODE = "countContents";

        /// <summary>Value of remove comment nodes on response, to identify response boolean values</summary>
        private readonly string DELETE_COMMENT_NODE = "deleteComment";

        /// <summary>Value of remove answer nodes on response, to identify response boolean values</summary>
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        /// <summary>Node name to set user report on comments</summary>
        private readonly string REPORT_COMMENT_NODE = "reportComment";

        /// <summary>Node name to set user report on answers</summary>
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";
        #endregion        

        #region Private methods

        /// <summary>
        /// Same construction as the ZH service except for the site header value. The admin scope
        /// header is added only for an enabled admin profile, checked on every call.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var customHeaders = new Dictionary<string, string>()
            { { SiteHeadersGlobals.Name, SiteHeadersGlobals.ZCHValue } };

            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                customHeaders.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return customHeaders;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Retrieve landing content
        /// </summary>
        /// <param name="request">Request with landing identifier</param>
        /// <returns></returns>
        public Task<ArticleContent> GetLandingAsync(ZCHLandingRequest request)
        {
            // Landing and legal pages share the content detail node and use a retry modal on
            // failure.
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = true,
                    RetryToast = false
                });
        }

        /// <summary>
        /// Retrieve legal page content
        /// </summary>
        /// <param name="request">Request with legal page identifier</param>
        /// <returns></returns>
        public Task<ArticleContent> GetLegalAsync(ZCHLegalRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = true,
                    RetryToast = false
                });
        }

        /// <summary>
        /// Get challenge with identifier included on request
        /// </summary>
        /// <param name="request">Request with challenge identifier</param>
        /// <returns></returns>
        public Task<ZCHContent> GetChallengeAsync(ZCHChallengeRequest request)
        {
            // Both retry flags are off, so a failed challenge load shows nothing. The caller must
            // cope with the outcome on its own.
            return PostAsync<ZCHContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration()
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        /// <summary>
        /// Retrieve challenges
        /// </summary>
        /// <param name="request">Request containing filters, page size, offset,...</param>
        /// <param name="invalidateCache">Flag whether cache needs to be invalidated or not</param>
        /// <returns>Data</returns>
        public Task<ZCHContentPage> GetChallengesAsync(ZCHChallengesRequest request, bool invalidateCache = false)
        {
            // Always uses a retry modal, even for pages after the first, unlike the ZH article
            // list.
            return PostAsync<ZCHContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = true,
                    RetryToast = false
                });
        }

        /// <summary>
        /// Retrieve the number of challenges
        /// </summary>
        /// <param name="request">Challenges count request</param>
        /// <returns>Challenges number</returns>
        public Task<int> HasChallengesAsync(ZCHChallengesCountRequest request)
        {
            // Reads the count from the countContents node. Despite the Has prefix, the result is
            // an int; callers compare it with zero.
            return PostAsync<int>(request, DATA_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = false,
                    RetryToast = false
                });
        }

        /// <summary>
        /// Retrieve if exist pending accept terms and conditions
        /// </summary>
        /// <param name="request">Terms count request</param>
        public Task<int> HasAcceptTermsChallengesAsync(ZCHFormTermsCountRequest request)
        {
            // Shares the countContents node with the challenge count. The request type decides
            // which count the server returns.
            return PostAsync<int>(request, DATA_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = false,
                    RetryToast = false
                });
        }

        /// <summary>
        /// Retrieve articles comments
        /// </summary>
        /// <param name="request">Request with article identifier</param>
        /// <returns>Comments list</returns>
        public Task<IList<ArticleComment>> GetCommentsAsync(ZCHCommentRequest request)
        {
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        /// <summary>
        /// Same reporting nodes as the ZH service. Only the site header set by GetServiceHeaders
        /// differs.
        /// </summary>
        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE);
        }

        /// <summary>
        /// Send comment for article
        /// </summary>
        /// <param name="request">Request with comment information</param>
        /// <returns>Content comment</returns>
        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return PostAsync<ArticleComment>(request, COMMENT_NODE);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(request, ANSWER_NODE);
        }

        /// <summary>
        /// Retrieve user answers
        /// </summary>
        /// <param name="request">Request with selected article identifier</param>
        /// <returns>Answers list</returns>
        public Task<IList<ArticleAnswer>> GetAnswersAsync(ZCHAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE);
        }

        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }

        /// <summary>
        /// Send like on comment
        /// </summary>
        /// <param name="request">Request with like information</param>
        /// <returns>True if operation success, false in other case</returns>
        public async Task<bool> SendLikeCommentAsync(ZCHLikeCommentRequest request)
        {
            // No node is given, so the full envelope is returned. Success means a response arrived
            // with no GraphQL errors.
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Send Accept Terms to challanges
        /// </summary>
        /// <param name="request">Request with type</param>
        /// <returns>True if operation success, false in other case</returns>
        public Task<bool> AcceptTermsAndConditionsAsync(ZCHFormTermsRequest request)
        {
            // The boolean is read from the content detail node, the same node name the read
            // queries use.
            return PostAsync<bool>(request, CONTENT_DETAIL_NODE);
        }
        #endregion
    }
}
