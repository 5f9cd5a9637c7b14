/*
 * Wraps the news backend calls: article lists and details, comments and their answers, adding and
 * deleting them, likes, and reports. Each request method hands its request object to the inherited
 * PostAsync. Most of them also pass one of the node-name fields below to pick the part of the
 * response that is deserialized, while the two like calls read the whole response. Only the
 * article list and detail calls pass a ServiceConfiguration. GetHeaders returns the same
 * dictionary that the override builds.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using static Brarovo.Solrivik.Comun.Utils.Facades;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// News service over GraphQL; each method posts a request and reads the named response node.
    /// </summary>
    public class NewsService : BaseQLService, INewsService
    {
        /// <summary>
        /// Each name selects the response field that the matching method deserializes. For example,
        /// GetCommentsAsync reads "comments" as an IList&lt;ArticleComment&gt;.
        /// </summary>
        readonly string CONTENTS_NODE = "contents";
        readonly string CONTENT_DETAIL_NODE = "content";
        readonly string COMMENTS_NODE = "comments";
        readonly string ANSWERS_NODE = "answers";
        readonly string COMMENT_NODE = "comment";
        readonly string ANSWER_NODE = "answer";
        readonly string DELETE_COMMENT_NODE = "deleteComment";
        readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        readonly string REPORT_COMMENT_NODE = "reportComment";
        readonly string REPORT_ANSWER_NODE = "reportAnswer";

        /// <summary>
        /// invalidateCache is accepted but not used here.
        /// </summary>
        public Task<ArticleContentPage> GetArticlesAsync(NewsArticlesRequest request, bool invalidateCache = false)
        {
            // The first page (offset 0) retries with a modal. Later pages retry with a toast, so
            // paging failures do not block the screen.
            bool retryModal = request.Offset == 0;
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration { RetryModal = retryModal, RetryToast = !retryModal });
        }

        public Task<ArticleContent> GetArticleAsync(NewsArticleRequest request)
        {
            // An article detail always retries through a modal, just like the first page of the
            // article list.
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // No ServiceConfiguration is passed here or in the calls below, so retry behaviour is
            // whatever PostAsync applies without one.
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
            // The result is the boolean read from the deleteComment node, unlike the like calls,
            // which infer success from the absence of errors.
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }

        public async Task<bool> SendLikeAsync(NewsLikeRequest request)
        {
            // Likes read the whole response, without a node. Success means a response arrived with
            // no GraphQL errors.
            GraphQLResponse graphQLResponse = await PostAsync<GraphQLResponse>(request);
            return graphQLResponse != null && graphQLResponse.Errors.IsNullOrEmpty();
        }

        public async Task<bool> SendLikeCommentAsync(NewsLikeCommentRequest request)
        {
            GraphQLResponse graphQLResponse = await PostAsync<GraphQLResponse>(request);
            // Uses the same success rule as SendLikeAsync: a null response gives false, and an
            // Errors list that is null or empty counts as success.
            return graphQLResponse != null && graphQLResponse.Errors.IsNullOrEmpty();
        }

        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            // Reports on comments and reports on answers both deserialize to ReportComment, each
            // from its own node.
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE);
        }

        public IDictionary<string, string> GetHeaders()
        {
            // A new dictionary is built on every call, so a caller that changes the returned
            // headers does not affect later requests.
            return GetServiceHeaders();
        }
        protected override IDictionary<string, string> GetServiceHeaders()
        {
			// News uses the web site header value, unlike the menu service's site selection.
			Dictionary<string, string> dictionary = new Dictionary<string, string> {{
				SiteHeadersGlobals.Name, SiteHeadersGlobals.InetWebValue
			}};
			// The admin scope entry is added only when the user service has an admin profile and
			// that profile is enabled; otherwise the site header is the only entry.
			AdminProfile adminProfile = Get<IInetGecoUserService>().AdminProfile;
			if (adminProfile != null && adminProfile.IsEnabled)
			{
				dictionary.Add(SiteHeadersGlobals.AdminScope, "true");
			}
			return dictionary;
		}
    }
}
