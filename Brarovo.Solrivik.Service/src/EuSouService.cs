/*
 * GraphQL client for EuSou articles and their comment threads. It covers listing, detail and
 * advanced search of content, reading comments and answers, adding, deleting and reporting them,
 * and likes. Each call posts a typed request object together with the name of the response node to
 * read. Every request carries the EuSou site header, plus an admin-scope header when the current
 * admin profile is enabled. Only the article reads set retry behaviour; the comment calls pass a
 * null configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    public class EuSouService : BaseQLService, IEuSouService
    {
        private readonly string CONTENTS_NODE = "contents";
        private readonly string CONTENT_DETAIL_NODE = "content";
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";
        private readonly string COMMENTS_NODE = "comments";
        private readonly string ANSWERS_NODE = "answers";

        private readonly string COMMENT_NODE = "comment";
        private readonly string ANSWER_NODE = "answer";

        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";

        public Task<ArticleContentPage> GetArticlesAsync(ArticlesRequest request, bool invalidateCache = false)
        {
            // The first page (Offset 0) gets a blocking retry modal, while later pages get only a
            // toast. For example, Offset 0 gives RetryModal true and RetryToast false, and Offset
            // 20 gives the reverse.
            var firstRequest = request.Offset == 0;

            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration {RetryModal = firstRequest, RetryToast = !firstRequest});
        }

        public Task<ArticleContent> GetArticleAsync(EuSouArticleRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public async Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(EuSouArticleSearchRequest request)
        {
            var response =
                await PostAsync<ArticleContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });

            // A null response, null content or empty content all become null rather than an empty
            // sequence, so callers must check for null.
            return response != null && response.Content != null && response.Content.Any() ? response.Content : null;
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // The comment and answer calls pass a null configuration, which leaves retry and error
            // presentation to the base PostAsync.
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE, null);
        }

        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE, null);
        }

        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return PostAsync<ArticleComment>(request, COMMENT_NODE, null);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(request, ANSWER_NODE, null);
        }

        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE, null);
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE, null);
        }

        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            // Likes are posted with no node name and read back the raw GraphQLResponse, so success
            // is judged here from its error list.
            var response = await PostAsync<GraphQLResponse>(request, null);

            // Returns true only for a non-null response whose Errors is null or empty.
            return response is object && response.Errors.IsNullOrEmpty();
        }

        public async Task<bool> SendLikeCommentAsync(ArticleLikeRequest request)
        {
            // Same call and same success check as SendLikeAsync; only the method name differs.
            var response = await PostAsync<GraphQLResponse>(request, null);

            return response is object && response.Errors.IsNullOrEmpty();
        }

        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE, null);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE, null);
        }

        /// <summary>
        /// Exposes the same headers publicly; they are built afresh on each call.
        /// </summary>
        public IDictionary<string, string> GetHeaders() => GetServiceHeaders();

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var result = new Dictionary<string, string>{
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.EuSouValue } };

            // The admin profile is read on every call, so the header follows the profile's state
            // at that moment; a missing or disabled profile adds nothing.
            var geco = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (geco is object && geco.IsEnabled)
            {
                result.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return result;
        }
    }
}
