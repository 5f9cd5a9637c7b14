/*
 * Backs the Renvalor news section: the header, the article pages, article detail, advanced search,
 * the comment and answer threads, likes and reports. Each method posts through the base class's
 * PostAsync and names the response node it reads. The article list chooses its retry style from
 * the page offset. Search turns an empty result into null. The two like calls check the raw
 * GraphQLResponse for errors. GetHeaders exposes the same header set that the protected override
 * builds, so callers outside the class get exactly what the requests carry.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Service for Renvalor news articles, comments, answers, likes and reports. All requests carry
    /// the Renvalor site header.
    /// </summary>
    public class RenvalorService : BaseQLService, IRenvalorService
    {
        private readonly string CONTENTS_NODE = "contents";
        private readonly string CONTENT_DETAIL_NODE = "content";
        /// <summary>
        /// Node that the free-text search reads. It holds the same page shape as CONTENTS_NODE.
        /// </summary>
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        private readonly string COMMENTS_NODE = "comments";
        private readonly string ANSWERS_NODE = "answers";
        private readonly string COMMENT_NODE = "comment";
        private readonly string ANSWER_NODE = "answer";
        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";

        public Task<Header> GetHeaderAsync(RenvalorHeaderRequest request, bool invalidateCache)
        {
            // An empty node name is passed here, unlike every other query in this class. Both
            // retry flags are off.
            return PostAsync<Header>(request, string.Empty, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        public Task<ArticleContentPage> GetArticlesAsync(RenvalorArticlesRequest request, bool invalidateCache = false)
        {
            // The retry style depends on the page offset. With Offset 0, RetryModal is true and
            // RetryToast is false. With Offset 20, RetryModal is false and RetryToast is true. A
            // failed first load and a failed later page are therefore configured differently.
            bool firstPage = 0 == request.Offset;
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration
            {
                RetryModal = firstPage,
                RetryToast = !firstPage
            });
        }

        public Task<ArticleContent> GetArticleAsync(RenvalorArticleRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        public async Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(RenvalorArticleSearchRequest request)
        {
            var data = await PostAsync<ArticleContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, new ServiceConfiguration
            {
                RetryModal = true,
                RetryToast = false
            });

            // Returns null, not an empty sequence, when the response is missing, has no Content,
            // or has an empty Content list, so callers must null-check the result.
            if (data != null && data.Content != null && data.Content.Any())
                return data.Content;

            return null;
        }

        /// <summary>
        /// The comment, answer and report calls below pass no ServiceConfiguration, so the base
        /// class's default retry handling applies.
        /// </summary>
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

        /// <summary>
        /// The like succeeds only if a response arrives and its Errors collection is null or empty.
        /// Any GraphQL error makes the result false.
        /// </summary>
        public async Task<bool> SendLikeAsync(RenvalorLikeRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);

            return response != null && response.Errors.IsNullOrEmpty();
        }

        public async Task<bool> SendLikeCommentAsync(RenvalorLikeCommentRequest request)
        {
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
        /// Builds a new dictionary on each call. The admin profile is read again each time, so the
        /// result reflects the current admin state.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.RenvalorValue }
            };

            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }
    }
}
