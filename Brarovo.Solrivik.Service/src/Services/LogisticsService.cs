/*
 * Exposes logistics-site content calls through the inherited PostAsync. These cover the page tree,
 * article lists, detail and advanced search, comments and answers, likes on articles and comments,
 * and reports. Most calls pass a node-name constant, and the content reads add a
 * ServiceConfiguration retry choice. The site header value is not fixed as in the journal service.
 * It is read from the settable SiteID each time headers are built, so SiteID must be assigned
 * first for the header to carry a site.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    public class LogisticsService : BaseQLService, ILogisticsService
    {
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
        private readonly string PAGE_TREE_NODE = "pageTree";
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        /// <summary>
        /// Read by GetServiceHeaders as the site header value. If it is left unset, the header
        /// entry holds null, which Dictionary accepts.
        /// </summary>
        public string SiteID { get; set; }

        public Task<PageTree> GetMenuTree(LogisticsMenuRequest request)
        {
            return PostAsync<PageTree>(request, PAGE_TREE_NODE,
                new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public Task<ArticleContentPage> GetArticlesAsync(LogisticsHomeRequest request, bool invalidateCache = false)
        {
            // Offset 0 asks for modal retry, and any later offset (say 10) asks for toast retry
            // instead.
            var retry = request.Offset == 0;
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration { RetryModal = retry, RetryToast = !retry });
        }

        public Task<ArticleContent> GetArticleAsync(LogisticsArticleRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE,
                new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public Task<ArticleContentPage> GetArticlesByInputSearch(LogisticsArticleSearchRequest request, bool invalidateCache= false)
        {
            // Unlike the journal search, this search is paged with the same offset rule, and its
            // page is returned as is, without turning an empty result into null.
            var retry = request.Offset == 0;
            return PostAsync<ArticleContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE,
                new ServiceConfiguration { RetryModal = retry, RetryToast = !retry });
        }

        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Built anew per call from the current SiteID, so changing SiteID affects the next
            // headers built.
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteID }
            };
            // The admin-scope entry is added only when an admin profile exists and is enabled.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return headers;
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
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

        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }
       
        public async Task<bool> SendLikeAsync(LogisticsLikeRequest request)
        {
            // Success means a response arrived and its Errors pass IsNullOrEmpty. No node name is
            // used.
            var response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public async Task<bool> SendLikeCommentAsync(LogisticsLikeCommentRequest request)
        {
            // Liking a comment uses the same raw-response check as liking an article.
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
    }
}
