/*
 * Sends GraphQL requests for one site's articles, comments, answers, likes, reports and
 * categories, and maps each response to a model. Each method calls the base class PostAsync with
 * its request. Most pass a response node name to read, and some also pass retry settings. The two
 * like methods read the whole response and reduce it to a success flag. The base class gets the
 * request headers through the GetServiceHeaders override, which builds a fresh dictionary on each
 * call and reads the admin profile at that moment.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// GraphQL client for the logistics-life site. It has a fixed site header, and it adds
    /// categories and comment likes to the shared article and comment operations.
    /// </summary>
    public class LogisticsLifeService : BaseQLService, ILogisticsLifeService
    {
        /// <summary>
        /// Each field names the response node that PostAsync reads for one operation, so renaming a
        /// node on the backend means changing only its field here.
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";
        private readonly string CONTENTS_NODE = "contents";
        private readonly string COMMENTS_NODE = "comments";
        private readonly string ANSWERS_NODE = "answers";
        private readonly string COMMENT_NODE = "comment";
        private readonly string ANSWER_NODE = "answer";
        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";
        private readonly string CATEGORY_NODE = "category";

        public Task<ArticleContentPage> GetArticlesAsync(LogisticsLifeArticleSearchRequest request, bool invalidateCache = false)
        {
            // A failure on offset 0 raises a retry modal. Failures on later pages raise only a
            // toast.
            var retry = request.Offset == 0;
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration { RetryModal = retry, RetryToast = !retry });
        }

        /// <summary>
        /// A single-article fetch always asks for the blocking retry modal and never the toast,
        /// whatever the request holds.
        /// </summary>
        public Task<ArticleContent> GetArticleAsync(LogisticsLifeArticleRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE,
                new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Returns the same headers that requests carry. Each call builds a new dictionary, so a
        /// caller that changes the returned one does not affect later requests.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site header is fixed for this service.
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.LogisticsLifeValue }
            };
            // The admin-scope flag is sent only for an admin profile that exists and is enabled.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                // Add throws if the key is already present, so this relies on the admin-scope key
                // differing from the site-header key.
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return headers;
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(LogisticsLifeCommentRequest request)
        {
            // This and the other comment, answer, delete and report methods pass no
            // ServiceConfiguration, so their failures follow whatever default the base class
            // applies.
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        public Task<IList<ArticleAnswer>> GetAnswersAsync(LogisticsLifeAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE);
        }

        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return PostAsync<ArticleComment>(request, COMMENT_NODE);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(request, ANSWER_NODE);
        }

        /// <summary>
        /// The result is the boolean read from the delete node, not derived from the response's
        /// error list as with likes.
        /// </summary>
        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }

        public async Task<bool> SendLikeAsync(LogisticsLifeLikeRequest request)
        {
            // With no node name, PostAsync returns the whole GraphQL response, so its Errors list
            // can be inspected.
            var response = await PostAsync<GraphQLResponse>(request);
            // Success means a non-null response with no GraphQL errors.
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public async Task<bool> SendLikeCommentAsync(LogisticsLifeLikeCommentRequest request)
        {
            // Comment likes use the same success rule as article likes.
            var response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE);
        }

        /// <summary>
        /// Categories are read from the single category node into one CategoriesFather object, not
        /// into a list.
        /// </summary>
        public Task<CategoriesFather> GetCategoriesAsync(LogisticsLifeCategoriesRequest request, bool invalidateCache)
        {
            // Neither a modal nor a toast is requested for category failures.
            return PostAsync<CategoriesFather>(request, CATEGORY_NODE, 
                new ServiceConfiguration { RetryModal = false, RetryToast = false });
        }
    }
}
