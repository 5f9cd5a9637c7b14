/*
 * Wraps GraphQL calls for fashion content. Each method hands its request object and the name of a
 * response node to the inherited PostAsync or GetAsync and returns the typed result. The page,
 * search and header reads pass a ServiceConfiguration with caching on and RetryModal rather than
 * RetryToast. The comment, answer, like and report calls pass no configuration. GetServiceHeaders
 * is overridden here, and also exposed through GetHeaders, to build the fashion site header plus
 * an admin-scope header when the user service reports an enabled admin profile.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public class FashionService : BaseQLService, IFashionService
    {
        /// <summary>
        /// Node names passed with each request; CONTENTS_NODE and CONTENT_NODE are each shared by
        /// more than one method below.
        /// </summary>
        readonly string COMMENTS_NODE = "comments";
        readonly string COMMENT_NODE = "comment";
        readonly string CONTENT_NODE = "content";
        readonly string CONTENTS_NODE = "contents";
        readonly string DELETE_COMMENT_NODE = "deleteComment";
        readonly string CREATE_REPORT_NODE = "reportComment";
        readonly string ANSWERS_NODE = "answers";
        readonly string ANSWER_NODE = "answer";
        readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        /// <summary>
        /// Advanced search has its own node but the same cache and retry settings as the plain page
        /// read.
        /// </summary>
        public Task<ArticleContentPage> GetAdvanceFashionPageAsync(FashionAdvanceRequest request, bool invalidateCache = false)
        {
            return PostAsync<ArticleContentPage>(
                request,
                CONTENTS_ADVANCE_SEARCH_NODE,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        public Task<ArticleContentPage> GetFashionPageAsync(FashionRequest request, bool invalidateCache = false)
        {
            return PostAsync<ArticleContentPage>(
                request,
                CONTENTS_NODE,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // Comments are the one read here fetched with GetAsync, and no ServiceConfiguration is
            // given, so the base defaults apply.
            return GetAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        public async Task<ArticleComment> SendCommentAsync(FashionAddCommentRequest request)
        {
            return await PostAsync<ArticleComment>
                (request,
                COMMENT_NODE);
        }

        /// <summary>
        /// No data node is named, so the response is read as a raw GraphQLResponse rather than a
        /// typed result.
        /// </summary>
        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);

            // Success means a non-null response whose Errors collection IsNullOrEmpty accepts; a
            // null response or any reported error gives false.
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public Task<ArticleContent> GetDetailAsync(FashionDetailRequest request)
        {
            return PostAsync<ArticleContent>(
                request,
                CONTENT_NODE);
        }

        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(
                request,
                DELETE_COMMENT_NODE);
        }

        public Task<ReportContent> SendReportAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportContent>(
                request,
                CREATE_REPORT_NODE);
        }

        /// <summary>
        /// Returns the same set GetServiceHeaders builds, as a new dictionary on each call.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.FashionValue }
            };

            // The admin profile is read on every header build, so a change to it shows in the next
            // set of headers; a null or disabled profile adds nothing.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }

        /// <summary>
        /// Uses the same contents node and configuration as GetFashionPageAsync; only the request
        /// type differs.
        /// </summary>
        public Task<ArticleContentPage> GetFashionContentPageAsync(FashionDetailsPaginatedRequest request, bool invalidateCache = false)
        {
            return PostAsync<ArticleContentPage>(
                request,
                CONTENTS_NODE,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        #region Answers

        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>
                (request,
                ANSWER_NODE);
        }

        /// <summary>
        /// Takes the same request type as RemoveCommentAsync; only the node differs.
        /// </summary>
        public Task<bool> RemoveAnswerAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(
                request,
                DELETE_ANSWER_NODE);
        }
        #endregion

        /// <summary>
        /// An empty node name is passed here, unlike every other method in this class.
        /// </summary>
        public Task<Header> GetFashionHeaderAsync(FashionHeaderRequest request, bool invalidateCache = false)
        {
            return PostAsync<Header>(
                request,
                string.Empty,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Shares the content node with GetDetailAsync but reads the result into a summary type,
        /// with no configuration given.
        /// </summary>
        public Task<FashionSummaryContent> GetFashionSummaryAsync(FashionSummaryRequest request)
        {
            return PostAsync<FashionSummaryContent>(
                request,
                CONTENT_NODE);
        }
    }
}
