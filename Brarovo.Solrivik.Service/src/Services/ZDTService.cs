/*
 * Serves feeds, articles, tags, comments, likes and favourites by posting the given GraphQL
 * request objects through PostAsync. Each method pairs a node name from the constants below with a
 * ServiceConfiguration for retry behaviour. Paged lists show a retry modal on the first page
 * (Offset 0) and a retry toast on later pages. Like and add-favourite calls read the whole
 * GraphQLResponse and count success as a non-null response with no errors. Headers name the ZDT
 * site and add an admin scope flag when the current admin profile is enabled.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    public class ZDTService : BaseQLService, IZDTService
    {
        /// <summary>
        /// Node names passed to PostAsync. Each matches the top-level field of a query or mutation;
        /// for example, deleteComment matches ArticleRemoveCommentRequest and answers matches
        /// ArticleAnswerRequest.
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";
        private readonly string CONTENT_DETAIL_NODE = "content";
        private readonly string COMMENTS_NODE = "comments";
        private readonly string ANSWERS_NODE = "answers";
        private readonly string COMMENT_NODE = "comment";
        private readonly string ANSWER_NODE = "answer";
        private readonly string FAVOURITES_NODE = "userFavourites";
        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        private readonly string REMOVE_FAVOURITE_NODE = "removeFavourite";
        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";
        private readonly string TAG_NODE = "tag";
        private readonly string TAGS_NODE = "tags";
        // Data
        private readonly string DATA_NODE = "countContents";
        // Contents Advance Search
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        #region BUBBLES
        /// <summary>
        /// Offset 0 gives RetryModal true and RetryToast false, and any later offset gives the
        /// reverse. If building the config or starting the call throws, the catch returns null in
        /// place of a task.
        /// </summary>
        public Task<ZDTContentPage> GetBubblesAsync(ZDTBubblesRequest request, bool invalidateCache = false)
        {
            try
            {
                var firstPage = request.Offset == 0;
                var config = new ServiceConfiguration { RetryModal = firstPage, RetryToast = !firstPage };
                return PostAsync<ZDTContentPage>(request, CONTENTS_NODE, config);
            }
            catch (System.Exception ex)
            {
                return null;
            }
        }
        #endregion

        #region LIST
        /// <summary>
        /// Queries the advanced-search node, while GetPostsByChannelAsync and GetBubblesAsync query
        /// contents.
        /// </summary>
        public Task<ZDTContentPage> GetArticlesAsync(ZDTArticlesRequest request, bool invalidateCache = false)
        {
            var firstPage = request.Offset == 0;
            var config = new ServiceConfiguration { RetryModal = firstPage, RetryToast = !firstPage };
            return PostAsync<ZDTContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, config);
        }

        /// <summary>
        /// Counts never show a retry modal and only set RetryToast, on any page. The count is read
        /// as an int from countContents.
        /// </summary>
        public Task<int> GetPostCountAsync(ZDTPostCountRequest request, bool invalidateCache = false)
        {
            var config = new ServiceConfiguration { RetryModal = false, RetryToast = true };
            return PostAsync<int>(request, DATA_NODE, config);
        }

        /// <summary>
        /// Uses the same first-page rule as GetBubblesAsync, against the contents node.
        /// </summary>
        public Task<ZDTContentPage> GetPostsByChannelAsync(ZDTPostsByChannelRequest request, bool invalidateCache = false)
        {
            var firstPage = request.Offset == 0;
            var config = new ServiceConfiguration { RetryModal = firstPage, RetryToast = !firstPage };
            return PostAsync<ZDTContentPage>(request, CONTENTS_NODE, config);
        }

        /// <summary>
        /// Uses the same first-page retry rule, against the advanced-search node.
        /// </summary>
        public Task<ZDTContentPage> GetPostsAsync(ZDTPostsAdvanceRequest request, bool invalidateCache = false)
        {
            var firstPage = request.Offset == 0;
            var config = new ServiceConfiguration { RetryModal = firstPage, RetryToast = !firstPage };
            return PostAsync<ZDTContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, config);
        }

        /// <summary>
        /// Uses the same first-page retry rule as the other advanced-search lists.
        /// </summary>
        public Task<ZDTContentPage> GetAllAsync(ZDTHomeRequest request, bool invalidateCache = false)
        {
            var firstPage = request.Offset == 0;
            var config = new ServiceConfiguration { RetryModal = firstPage, RetryToast = !firstPage };
            return PostAsync<ZDTContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, config);
        }

        /// <summary>
        /// Uses the same first-page retry rule; the search runs through the advanced-search node.
        /// </summary>
        public Task<ZDTContentPage> SearchAllAsync(ZDTSearchRequest request, bool invalidateCache = false)
        {
            var firstPage = request.Offset == 0;
            var config = new ServiceConfiguration { RetryModal = firstPage, RetryToast = !firstPage };
            return PostAsync<ZDTContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, config);
        }
        #endregion

        #region CONTENT
        /// <summary>
        /// Detail calls pass a new ServiceConfiguration with no properties set, so retry behaviour
        /// follows its defaults. All four read the single content node.
        /// </summary>
        public Task<ZDTContent> GetArticleAsync(ZDTArticleRequest request)
        {
            return PostAsync<ZDTContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }

        public Task<ZDTContent> GetWeeklyAsync(ZDTWeeklyRequest request)
        {
            return PostAsync<ZDTContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }

        public Task<ZDTContent> GetPostAsync(ZDTPostRequest request)
        {
            return PostAsync<ZDTContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }

        public Task<ZDTContent> GetDynamicArticleAsync(ZDTComponentRequest request)
        {
            return PostAsync<ZDTContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }
        #endregion

        #region TAGS
        /// <summary>
        /// Tag lookups turn off both retry prompts and set AvoidPopupException.
        /// </summary>
        public Task<Tag> GetTagAsync(ZDTHashTagRequest request)
        {
            ServiceConfiguration config = new ServiceConfiguration
            {
                RetryToast = false,
                RetryModal = false,
                AvoidPopupException = true
            };
            return PostAsync<Tag>(request, TAG_NODE, config);
        }
        /// <summary>
        /// Uses the same configuration as GetTagAsync, but reads the plural tags node as a list.
        /// </summary>
        public Task<IList<Tag>> GetTagsAsync(ZDTHashTagRequest request, CancellationToken cancellationToken)
        {
            var config = new ServiceConfiguration {
                RetryToast = false,
                RetryModal = false,
                AvoidPopupException = true
            };
            return PostAsync<IList<Tag>>(request, TAGS_NODE, config);
        }
        
        /// <summary>
        /// Always shows a retry toast, even for the first page, unlike the paged feed methods.
        /// </summary>
        public Task<ZDTContentPage> GetPostsByHashtagAsync(ZDTPostsByHashTagRequest request)
        {
            return PostAsync<ZDTContentPage>(request, CONTENTS_NODE, new ServiceConfiguration (){ RetryToast = true, RetryModal = false });
        }
        #endregion

        #region COMMENT
        /// <summary>
        /// The comment calls use the PostAsync overload without a ServiceConfiguration.
        /// </summary>
        public Task<IList<ArticleComment>> GetCommentsAsync(ZDTCommentRequest request)
        {
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        public Task<IList<ArticleAnswer>> GetAnswersAsync(ZDTAnswerRequest request)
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
        /// The delete result is read as a bool from the node of the same name as the mutation
        /// field.
        /// </summary>
        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return PostAsync<bool>(request, DELETE_COMMENT_NODE);
        }

        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return PostAsync<bool>(request, DELETE_ANSWER_NODE);
        }

        /// <summary>
        /// No node name is given, so the whole response is read. A null response or any error
        /// counts as failure.
        /// </summary>
        public async Task<bool> SendLikeAsync(ZDTLikeRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Uses the same success rule as SendLikeAsync: a non-null response with no errors.
        /// </summary>
        public async Task<bool> SendLikeCommentAsync(ZDTLikeCommentRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Reports on comments and on answers both map to ReportComment, each from its own node.
        /// </summary>
        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_ANSWER_NODE);
        }
        #endregion

        #region FAVOURITE
        public Task<IList<ZDTFavourite>> GetFavouritesAsync(ZDTFavouritesRequest request)
        {
            return PostAsync<IList<ZDTFavourite>>(request, FAVOURITES_NODE);
        }

        /// <summary>
        /// Success means a non-null response with no errors, while RemoveFavouriteAsync reads a
        /// bool from removeFavourite.
        /// </summary>
        public async Task<bool> SendFavouriteAsync(ZDTAddFavouriteRequest request)
        {
            var response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public Task<bool> RemoveFavouriteAsync(ZDTRemoveFavouriteRequest request)
        {
            return PostAsync<bool>(request, REMOVE_FAVOURITE_NODE);
        }
        #endregion

        /// <summary>
        /// Exposes the same dictionary that the protected override builds.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site name header is always set. The admin scope entry is added only when a
            // profile exists and IsEnabled is true.
            var result = new Dictionary<string, string> { { SiteHeadersGlobals.Name, SiteHeadersGlobals.ZDTValue } };

            var profile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (profile != null && profile.IsEnabled) result.Add(SiteHeadersGlobals.AdminScope, "true");
            return result;
        }

    }
}
