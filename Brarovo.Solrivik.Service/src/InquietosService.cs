/*
 * Sends Inquietos list and detail queries, plus comment, answer, like and report mutations, each
 * through the base class's PostAsync with a request object and a node name. Only the list and
 * detail reads pass a ServiceConfiguration, which turns on caching, lets the caller's
 * invalidateCache flag through, and reports failures with a retry modal rather than a toast. Every
 * other call takes PostAsync's default configuration. The headers for these requests come from the
 * GetServiceHeaders override at the end of the class. It shares no state beyond the fixed node
 * names, and its methods can be called in any order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// GraphQL client for Inquietos content and its comments. Requests are sent with the Inet site
    /// header.
    /// </summary>
    public class InquietosService : BaseQLService, IInquietosService
    {
        /// <summary>
        /// The node names are the same strings FashionService uses for the matching operations, so
        /// the two services differ here by request types and by the site header value.
        /// </summary>
        readonly string INQUIETOS_LIST_NODE = "contents";
        readonly string INQUIETOS_DETAIL_NODE = "content";

        readonly string COMMENTS_NODE = "comments";
        readonly string COMMENT_NODE = "comment";

        readonly string ANSWERS_NODE = "answers";
        readonly string ANSWER_NODE = "answer";

        readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        readonly string DELETE_COMMENT_NODE = "deleteComment";
        readonly string CREATE_REPORT_NODE = "reportComment";

        /// <summary>
        /// A true invalidateCache only reaches the configuration, and UseCache stays on either way.
        /// </summary>
        public Task<InquietoDetail> GetInquietosDetailAsync(InquietosDetailRequest request, bool invalidateCache = false)
        {
            return PostAsync<InquietoDetail>(
                request,
                INQUIETOS_DETAIL_NODE,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// The list comes back as the same ArticleContentPage type that FashionService uses for
        /// fashion pages.
        /// </summary>
        public Task<ArticleContentPage> GetInquietosListAsync(InquietosListRequest request, bool invalidateCache = false)
        {
            return PostAsync<ArticleContentPage>(
                request,
                INQUIETOS_LIST_NODE,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = true, RetryToast = false });
        }

        #region comments

        /// <summary>
        /// Unlike FashionService, comments are fetched here with POST rather than GET.
        /// </summary>
        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        /// <summary>
        /// This awaits the task where the sibling methods return it directly, so the method gets
        /// its own async state machine for the same result.
        /// </summary>
        public async Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return await PostAsync<ArticleComment>
                (request,
                COMMENT_NODE);
        }

        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(
                request,
                DELETE_COMMENT_NODE);
        }

        #endregion

        #region Answers

        /// <summary>
        /// The answers to a comment use their own node, separate from the comments node.
        /// </summary>
        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(
                request,
                ANSWER_NODE);
        }

        /// <summary>
        /// This uses the answer-specific remove request, while FashionService reuses the comment
        /// request type.
        /// </summary>
        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(
                request,
                DELETE_ANSWER_NODE);
        }

        /// <summary>
        /// Success requires a non-null response with no GraphQL errors.
        /// </summary>
        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            // No node name is given, so the whole GraphQLResponse is requested under whatever
            // default PostAsync applies, and only its Errors list is checked below.
            var response = await PostAsync<GraphQLResponse>(request);

            return response != null && response.Errors.IsNullOrEmpty();
        }
        #endregion

        /// <summary>
        /// The report is read from the reportComment node as a ReportContent object.
        /// </summary>
        public Task<ReportContent> SendReportAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportContent>(
                request,
                CREATE_REPORT_NODE);
        }

        /// <summary>
        /// Rebuilt per request. The admin scope is added only for an enabled admin profile.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site header carries the Inet value, not a value of its own for Inquietos.
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue }
            };

            // The admin profile is resolved through Facades on each call instead of being stored
            // in a field.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
