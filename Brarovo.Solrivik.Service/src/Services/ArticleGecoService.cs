/*
 * Sends typed requests for site headers, article listings and details, categories, comments,
 * answers, reports and likes through the inherited PostAsync, each naming an operation string and
 * returning the parsed result as a task. Per-call ServiceConfiguration settings choose caching and
 * whether a failure offers a retry modal or a toast; methods that pass none get the base class
 * defaults. The overridden GetServiceHeaders builds the header set from the caller-set SiteId plus
 * an admin scope flag read from the user service obtained through Facades.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Article service whose site header comes from SiteId, which is set by the caller.
    /// </summary>
    public class ArticleGecoService : BaseQLService, IArticleGecoService
    {
        /// <summary>
        /// Read each time the headers are built, so a change applies to every later request.
        /// </summary>
        public string SiteId { get; set; }

        public Task<Header> GetHeaderAsync(HeaderRequest request, bool invalidateCache)
        {
            // Uses an empty operation name and is always cached; invalidateCache set to true
            // forces a fresh fetch instead of the cached header.
            return PostAsync<Header>(request, string.Empty,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// The first page gets a blocking retry modal, later pages only a toast.
        /// </summary>
        public Task<ArticleContentPage> GetArticlesAsync(ArticlesRequest request, bool invalidateCache)
        {
            // Example: Offset 0 gives RetryModal true and RetryToast false, while Offset 20 gives
            // RetryModal false and RetryToast true.
            bool firstPageRequest = request.Offset == 0;
            return PostAsync<ArticleContentPage>(request, "contents",
                new ServiceConfiguration() { InvalidateCache = invalidateCache, RetryModal = firstPageRequest, RetryToast = !firstPageRequest });
        }

        public Task<ArticleContent> GetArticleAsync(ArticleRequest request)
        {
            // Not cached, so each call fetches the article again.
            return PostAsync<ArticleContent>(request, "content", new ServiceConfiguration() { RetryModal = true, RetryToast = false });
        }

        public Task<CategoriesFather> GetCollectionCategoriesAsync(CollectionCategoryRequest request, bool invalidateCache = false)
        {
            // Cached by default; invalidateCache defaults to false, so callers reuse the cached
            // categories unless they ask for a refresh.
            return PostAsync<CategoriesFather>(request, "category",
                new ServiceConfiguration() { UseCache = true, InvalidateCache = invalidateCache });
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // This call and the comment, answer, delete and report calls below pass no
            // configuration and rely on the base defaults.
            return PostAsync<IList<ArticleComment>>(request, "comments");
        }

        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, "answers");
        }

        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return PostAsync<ArticleComment>(request, "comment");
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(request, "answer");
        }

        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, "deleteComment");
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, "deleteAnswer");
        }

        public Task<ReportComment> SendReportAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, "reportComment");
        }

        /// <summary>
        /// A like succeeds only when a response arrived and it carries no GraphQL errors.
        /// </summary>
        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            // No operation name is given, and the raw GraphQLResponse is read so its errors can be
            // inspected.
            var response = await PostAsync<GraphQLResponse>(request);

            // A null response yields false.
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public IDictionary<string, string> GetHeaders()
        {
            // Exposes the same header set used for requests to outside callers.
            return GetServiceHeaders();
        }

        /// <summary>
        /// SiteId must be set before any request. The admin scope header is added only while the
        /// admin profile exists and is enabled.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteId }
            };

            // Looked up on every call, so enabling or disabling the admin profile affects the next
            // request.
            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }
    }
}
