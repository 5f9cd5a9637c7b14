/*
 * Wraps feed operations over PostAsync: listing content pages, reading one item, managing
 * comments, likes and reports, and counting a user's contents. Most calls pass a request and the
 * name of the result node, and a few set retry options. SendLikeFeedAsync posts without a node and
 * judges success from the whole GraphQLResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class FeedService : InStoriesBaseServiceQL, IFeedService
    {
        /// <summary>
        /// Shared by all three GetFeedPageAsync overloads, which differ only in request type and
        /// configuration.
        /// </summary>
        private readonly string FEEDS_NODE = "contents";
        private readonly string COMMENTS_NODE = "comments";
        private readonly string COMMENT_NODE = "comment";
        private readonly string FEED_NODE = "content";
        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string CREATE_REPORT_NODE = "createContentReport";
        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";
        private readonly string DATA_NODE = "countContents";

        public Task<FeedPage> GetFeedPageAsync(FeedsRequest request, bool invalidateCache = false)
        {
            // This overload keeps toast retries but turns off modal retries. The other two
            // overloads pass a new ServiceConfiguration with its defaults.
            return PostAsync<FeedPage>(request, FEEDS_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = true
            });
        }

        public Task<FeedPage> GetFeedPageAsync(FeedsFromGecoUserRequest request, bool invalidateCache = false)
        {
            return PostAsync<FeedPage>(request, FEEDS_NODE, new ServiceConfiguration());
        }

        public Task<FeedPage> GetFeedPageAsync(FeedsFromTextRequest request, bool invalidateCache = false)
        {
            return PostAsync<FeedPage>(request, FEEDS_NODE, new ServiceConfiguration());
        }

        public Task<Feed> GetFeedAsync(FeedDetailRequest request)
        {
            // A single item comes from the "content" node, while pages come from "contents".
            return PostAsync<Feed>(request, FEED_NODE);
        }

        public Task<IList<FeedComment>> GetCommentsFeedAsync(CommentsFeedRequest request)
        {
            return PostAsync<IList<FeedComment>>(request, COMMENTS_NODE);
        }

        public async Task<FeedComment> SendCommentFeedAsync(AddCommentFeedRequest request)
        {
            return await PostAsync<FeedComment>(request, COMMENT_NODE);
        }

        public Task<bool> RemoveCommentFeedAsync(RemoveCommentFeedRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }

        public async Task<bool> SendLikeFeedAsync(LikeFeedRequest request)
        {
            // With no node, PostAsync returns the whole response. A like counts as sent when a
            // response exists and IsNullOrEmpty is true for its Errors.
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public Task<ReportContent> SendReportAsync(ReportFeedRequest request)
        {
            return PostAsync<ReportContent>(request, CREATE_REPORT_NODE);
        }

        public Task<ReportComment> SendReportCommentAsync(ReportCommentRequest request)
        {
            // Comment reports and answer reports both come back as ReportComment, from different
            // nodes.
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE);
        }

        public Task<int> GetUserFeedCountAsync(UserFeedCountRequest request)
        {
            // Reads the count from the countContents node with both retry modes off, so a failure
            // is not retried.
            return PostAsync<int>(request, DATA_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }
    }
}
