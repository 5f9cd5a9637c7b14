/*
 * Wraps every query and mutation for the Boost Your Power Cadenas site. Each public method posts
 * its request through the base class's PostAsync and names the response node to read, so the
 * result type must match what that node holds. Some calls pass a ServiceConfiguration with retry
 * flags, and the others use the base defaults. GetServiceHeaders builds a new header set for each
 * call from the site name and the current admin profile. Comment likes use a different path: they
 * take the raw GraphQLResponse and turn it into a success flag.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    public class BoostYourPowerCadenasService : BaseQLService, IBoostYourPowerCadenasService
    {
        /// <summary>
        /// Node that holds a page of items, used by the challenge list.
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";
        /// <summary>
        /// Node that holds one item. It is shared by the landing, legal and challenge detail
        /// queries and by the terms acceptance mutation.
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        private readonly string COMMENTS_NODE = "comments";
        private readonly string ANSWERS_NODE = "answers";
        private readonly string COMMENT_NODE = "comment";
        private readonly string ANSWER_NODE = "answer";
        /// <summary>
        /// Both count queries read this node, so they differ only in the request they send.
        /// </summary>
        private readonly string DATA_NODE = "countContents";

        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";

        public Task<ArticleContent> GetLandingAsync(BoostYourPowerCadenasLandingRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<ArticleContent> GetLegalAsync(BoostYourPowerCadenasLegalRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public Task<BoostYourPowerCadenasContent> GetChallengeAsync(BoostYourPowerCadenasChallengeRequest request)
        {
            return PostAsync<BoostYourPowerCadenasContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        /// <summary>
        /// Both retry flags are set here the same way as for the landing and legal pages.
        /// </summary>
        public Task<BoostYourPowerCadenasContentPage> GetChallengesAsync(BoostYourPowerCadenasChallengesRequest request, bool invalidateCache = false)
        {
            return PostAsync<BoostYourPowerCadenasContentPage>(request, CONTENTS_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// A new dictionary is built on every call, so a change to the admin profile shows up in
        /// the next request.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.BoostYourPowerCadenasValue }
            };

            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }

        /// <summary>
        /// Returns the raw count rather than a bool, so the caller decides what counts as "has".
        /// For example, a result of 0 means there are no challenges.
        /// </summary>
        public Task<int> HasChallengesAsync(BoostYourPowerCadenasChallengesCountRequest request)
        {
            return PostAsync<int>(request, DATA_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        /// <summary>
        /// This uses the same count node as HasChallengesAsync. Only the request type tells the two
        /// queries apart.
        /// </summary>
        public Task<int> HasAcceptTermsChallengesAsync(BoostYourPowerCadenasFormTermsCountRequest request)
        {
            return PostAsync<int>(request, DATA_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        /// <summary>
        /// No ServiceConfiguration is passed here, so whatever retry behaviour the base class uses
        /// by default applies to all the comment and answer calls below.
        /// </summary>
        public Task<IList<ArticleComment>> GetCommentsAsync(BoostYourPowerCadenasCommentRequest request)
        {
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE);
        }

        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return PostAsync<ArticleComment>(request, COMMENT_NODE);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(request, ANSWER_NODE);
        }

        public Task<IList<ArticleAnswer>> GetAnswersAsync(BoostYourPowerCadenasAnswerRequest request)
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
        /// No node is given, so the whole GraphQLResponse is read. The like counts as sent only if
        /// a response came back and its Errors collection is null or empty.
        /// </summary>
        public async Task<bool> SendLikeCommentAsync(BoostYourPowerCadenasLikeCommentRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);

            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// The bool is read from the "content" node, the same node the detail queries use.
        /// </summary>
        public Task<bool> AcceptTermsAndConditionsAsync(BoostYourPowerCadenasFormTermsRequest request)
        {
            return PostAsync<bool>(request, CONTENT_DETAIL_NODE);
        }
    }
}
