/*
 * Wraps the journal site's content operations as calls to the inherited PostAsync: article detail,
 * lists and search, the header, comments and answers, likes, reports, favourites and the page
 * tree. Most calls pair the request with a node-name constant. Some reads also pass a
 * ServiceConfiguration that picks modal or toast retry. The like and add-favourite calls instead
 * read the raw GraphQLResponse and turn its errors into a bool. The GetServiceHeaders override
 * builds the journal site header plus an optional admin-scope flag, and GetHeaders returns that
 * same set to outside callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service.Services
{
    public class JournalService : BaseQLService, IJournalService
    {
        /// <summary>
        /// Node names handed to PostAsync with each request. LogisticsService declares the same
        /// strings for the operations the two services share.
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";
        private readonly string CONTENTS_NODE = "contents";
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";
        private readonly string COMMENTS_NODE = "comments";
        private readonly string ANSWERS_NODE = "answers";
        private readonly string FAVOURITES_NODE = "userFavourites";
        private readonly string COMMENT_NODE = "comment";
        private readonly string ANSWER_NODE = "answer";
        private readonly string DELETE_COMMENT_NODE = "deleteComment";
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        private readonly string REMOVE_FAVOURITE_NODE = "removeFavourite";
        private readonly string REPORT_COMMENT_NODE = "reportComment";
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";
        private readonly string PAGE_TREE_NODE = "pageTree";


        public Task<ArticleContent> GetArticleAsync(JournalArticleRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE,
                new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public Task<ArticleContentPage> GetArticlesAsync(JournalArticlesRequest request, bool invalidateCache = false)
        {
            // Retry style depends on the page offset. Offset 0 gives RetryModal true and
            // RetryToast false, while offset 20 gives RetryModal false and RetryToast true. Only a
            // failed first page gets the modal retry.
            var retry = request.Offset == 0;
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration { RetryModal = retry, RetryToast = !retry });
        }

		public async Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(JournalArticleSearchRequest request)
		{
			var contents = await PostAsync<ArticleContentPage>(
                    request, CONTENTS_ADVANCE_SEARCH_NODE,
				    new ServiceConfiguration { RetryModal = true, RetryToast = false }
			);
			// A null page, a null Content list and an empty list all collapse to null rather than
			// an empty sequence, so callers must null-check instead of just enumerating.
			return (contents != null && contents.Content != null && contents.Content.Any()) ? contents.Content : null;
		}

        public Task<Header> GetHeaderAsync(HeaderRequest request, bool invalidateCache)
        {
            // Both retry flags are off here, unlike every other call in this class that passes a
            // ServiceConfiguration.
            return PostAsync<Header>(request, string.Empty,
                new ServiceConfiguration { RetryModal = false, RetryToast = false });
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // No ServiceConfiguration is passed here or in the comment, answer, report and
            // favourite calls below, so these calls get whatever PostAsync does without one.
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

        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            // No node name is given and the whole GraphQLResponse is read. The like counts as sent
            // only when a response arrived and its Errors pass IsNullOrEmpty.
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

        public Task<IList<Favourite>> GetFavouritesAsync(JournalFavouritesRequest request)
        {
            return PostAsync<IList<Favourite>>(request, FAVOURITES_NODE);
        }

        public async Task<bool> SendFavouriteAsync(JournalAddFavouriteRequest request)
        {
            // Adding a favourite judges success from the response errors, while
            // RemoveFavouriteAsync below reads a bool from its own node.
            var response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public Task<bool> RemoveFavouriteAsync(JournalRemoveFavouriteRequest request)
        {
            return PostAsync<bool>(request, REMOVE_FAVOURITE_NODE);
        }

        public Task<PageTree> GetMenuTree(JournalMenuRequest request)
        {
            return PostAsync<PageTree>(request, PAGE_TREE_NODE,
                new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // A fresh dictionary per call means the admin flag reflects the profile state at that
            // moment, and Add cannot collide with an entry from an earlier call.
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.JournalValue }
            };
            // The user service is looked up through Facades on every call. A missing or disabled
            // admin profile leaves only the site header.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return headers;
        }
    }
}
