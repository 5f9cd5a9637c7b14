/*
 * Asynchronous contract for the feed. It covers paging feeds, reading one feed, comments on a
 * feed, likes, content reports and a per-user feed count. Every call takes a dedicated request
 * type and returns a model or a bool.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IFeedService
    {
        /// <summary>
        /// The three GetFeedPageAsync overloads are told apart only by request type. Each defaults
        /// invalidateCache to false, so a caller that omits it never asks for invalidation.
        /// </summary>
        Task<FeedPage> GetFeedPageAsync(FeedsRequest request, bool invalidateCache = false);

        Task<FeedPage> GetFeedPageAsync(FeedsFromGecoUserRequest request, bool invalidateCache = false);

        Task<FeedPage> GetFeedPageAsync(FeedsFromTextRequest request, bool invalidateCache = false);

        Task<Feed> GetFeedAsync(FeedDetailRequest request);

        Task<IList<FeedComment>> GetCommentsFeedAsync(CommentsFeedRequest request);

        Task<FeedComment> SendCommentFeedAsync(AddCommentFeedRequest request);

        Task<bool> RemoveCommentFeedAsync(RemoveCommentFeedRequest request);

        Task<bool> SendLikeFeedAsync(LikeFeedRequest request);
        
        /// <summary>
        /// Reporting a feed returns a ReportContent. Reports on comments and on answers both return
        /// a ReportComment.
        /// </summary>
        Task<ReportContent> SendReportAsync(ReportFeedRequest request);

        Task<ReportComment> SendReportCommentAsync(ReportCommentRequest request);

        Task<ReportComment> SendReportAnswerAsync(ReportAnswerRequest request);

        Task<int> GetUserFeedCountAsync(UserFeedCountRequest request);
    }
}
