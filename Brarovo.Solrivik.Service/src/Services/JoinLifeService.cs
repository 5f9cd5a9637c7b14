/*
 * Reads and writes the JoinLife articles area over GraphQL: article, FAQ and home-header content,
 * article lists and themes, and a comment thread with answers, likes, reports and deletions. The
 * content and article-list reads set RetryModal and clear RetryToast. The comment, answer, report
 * and theme calls use the PostAsync overload that takes no configuration. GetServiceHeaders builds
 * the service headers, and GetHeaders also hands them to outside callers.
 */
namespace Brarovo.Solrivik.Service.Services
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Services;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Request;

    public class JoinLifeService : BaseQLService, IJoinLifeService
    {
        #region PRIVATE CONST FIELDS

        /// <summary>
        /// The detail node serves three reads (article, FAQs, home header) that differ only in
        /// request type; the list node serves both article lists and themes.
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        private readonly string CONTENT_LIST_NODE = "contents";

        private readonly string COMMENTS_NODE = "comments";

        private readonly string ANSWERS_NODE = "answers";

        private readonly string COMMENT_NODE = "comment";

        private readonly string ANSWER_NODE = "answer";

        private readonly string DELETE_COMMENT_NODE = "deleteComment";

        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        private readonly string REPORT_COMMENT_NODE = "reportComment";

        private readonly string REPORT_ANSWER_NODE = "reportAnswer";
        #endregion

        #region IJoinLifeService implementations        

        public Task<ArticleContent> GetArticleAsync(JoinLifeArticleRequest request)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            };

            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, serviceConfiguration);
        }


        public Task<ArticleContentPage> GetArticlesListAsync(ArticlesRequest request, bool invalidateCache = false)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            };

            return PostAsync<ArticleContentPage>(request, CONTENT_LIST_NODE, serviceConfiguration);
        }


        public Task<ArticleContent> GetFaqsAsync(JoinLifeFaqsRequest request)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            };

            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, serviceConfiguration);
        }


        public Task<ArticleContent> GetHeaderHomeAsync(JoinLifeHomeHeaderRequest request)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            };

            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, serviceConfiguration);
        }


        /// <summary>
        /// Returns a newly built dictionary each time, so a caller can change it without touching
        /// later requests; the admin scope entry reflects the profile at the moment of the call.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }


        /// <summary>
        /// Same scheme as the other services but with JoinLifeValue as the site marker; AdminScope
        /// "true" is added only when an enabled admin profile exists.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.JoinLifeValue }
            };

            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
        #endregion

        /// <summary>
        /// Posts with a null node and judges success by the error list alone: a non-null response
        /// with null or empty Errors counts as success even without Data, unlike the form response
        /// check.
        /// </summary>
        public async Task<bool> SendLikeAsync(JoinLifeLikeRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request, null);
            return response != null && response.Errors.IsNullOrEmpty();
        }


        /// <summary>
        /// These comment-thread calls pass no ServiceConfiguration, so none of them sets RetryModal
        /// or RetryToast.
        /// </summary>
        public Task<IList<ArticleComment>> GetCommentsAsync(JoinLifeCommentRequest request)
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


        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE);
        }


        /// <summary>
        /// The deletion result is read from the node as a bool rather than inferred from the error
        /// list, as the like calls do.
        /// </summary>
        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }


        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }


        /// <summary>
        /// Uses the same error-only success test as SendLikeAsync, so missing Data still counts as
        /// success.
        /// </summary>
        public async Task<bool> SendLikeCommentAsync(JoinLifeLikeCommentRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request, null);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Themes share the list node and the ArticleContentPage type with GetArticlesListAsync but
        /// skip its retry configuration.
        /// </summary>
        public Task<ArticleContentPage> GetThemesAsync(JoinLifeThemesRequest request)
        {
            return PostAsync<ArticleContentPage>(request, CONTENT_LIST_NODE);
        }
    }
}
