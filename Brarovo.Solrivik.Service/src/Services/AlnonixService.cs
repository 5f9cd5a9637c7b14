namespace Brarovo.Solrivik.Service.Services
{
    using System.Collections.Generic;
    using System.Linq;

    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.Service.Model.ContentGraphQL;
    using Brarovo.Solrivik.Service.Request;
    using System;
    using System.Threading.Tasks;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Service.Request;
    using Brarovo.Solrivik.Services;

    /// <summary>
    /// Service to manage all Alnonix GQL requests.
    /// </summary>
    public class AlnonixService : BaseQLService, IAlnonixService
    {
        /// <summary>
        /// Content GraphQL node
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";

        /// <summary>
        /// Content detail GraphQL node
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        /// <summary>
        /// Content advanced search GraphQL node
        /// </summary>
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        /// <summary>
        /// Comments  GraphQL node
        /// </summary>
        private readonly string COMMENTS_NODE = "comments";

        /// <summary>
        /// Answers  GraphQL node
        /// </summary>
        private readonly string ANSWERS_NODE = "answers";

        /// <summary>
        /// Comment  GraphQL node
        /// </summary>
        private readonly string COMMENT_NODE = "comment";

        /// <summary>
        /// Answer  GraphQL node
        /// </summary>
        private readonly string ANSWER_NODE = "answer";

        /// <summary>
        /// Favourites GraphQL node.
        /// </summary>
        private readonly string FAVOURITES_NODE = "userFavourites";

        /// <summary>
        /// Delete Comment  GraphQL node
        /// </summary>
        private readonly string DELETE_COMMENT_NODE = "deleteComment";

        /// <summary>
        /// Delete answer  GraphQL node
        /// </summary>
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        /// <summary>
        /// Remove favourite  GraphQL node
        /// </summary>
        private readonly string REMOVE_FAVOURITE_NODE = "removeFavourite";

        /// <summary>
        /// Report comment  GraphQL node
        /// </summary>
        private readonly string REPORT_COMMENT_NODE = "reportComment";

        /// <summary>
        /// Report answer  GraphQL node
        /// </summary>
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";

        /// <summary>
        /// Return a task with a header object in the content.
        /// </summary>
        /// <param name="request">Header request.</param>
        /// <param name="invalidateCache">Whether to invalidate the cache or not.</param>
        /// <returns>Return a task with a header object in the content.</returns>
        public Task<Header> GetHeaderAsync(AlnonixHeaderRequest request, bool invalidateCache)
        {
            // The empty node name is passed so the result is read from the response without
            // selecting a named child node. Both retry paths are off, so a failed header load
            // offers no retry.
            return this.PostAsync<Header>(request, string.Empty, new ServiceConfiguration { RetryModal = false, RetryToast = false });
        }

        /// <summary>
        /// Return a task with a paginated list of articles in the content.
        /// </summary>
        /// <param name="request">List of articles request.</param>
        /// <param name="invalidateCache">Whether to invalidate the cache or not.</param>
        /// <returns>Return a task with a paginated list of articles in the content.</returns>
        public Task<ArticleContentPage> GetArticlesAsync(AlnonixArticlesRequest request, bool invalidateCache = false)
        {
            // Offset zero is the first page, so a failure there gets the blocking retry modal;
            // later pages only get a retry toast, since the list already on screen stays usable.
            var retryModal = request.Offset == 0;

            return this.PostAsync<ArticleContentPage>(request, this.CONTENTS_NODE, new ServiceConfiguration { RetryModal = retryModal, RetryToast = !retryModal });
        }

        /// <summary>
        /// Return a task with an specific article detail.
        /// </summary>
        /// <param name="request">Article detail request.</param>
        /// <returns>Return a task with an specific article detail.</returns>
        public Task<ArticleContent> GetArticleAsync(AlnonixArticleRequest request)
        {
            return this.PostAsync<ArticleContent>(request, this.CONTENT_DETAIL_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// Return a task with a list of articles matching the search criteria.
        /// </summary>
        /// <param name="request">Articles search request.</param>
        /// <returns>Return a task with a list of articles matching the search criteria.</returns>
        public async Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(AlnonixArticleSearchRequest request)
        {
            // The search endpoint returns a page, but callers only get its content list.
            var resPage = await this.PostAsync<ArticleContentPage>(request, this.CONTENTS_ADVANCE_SEARCH_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });

            // An empty result list is treated like a failed call and turned into null, so callers
            // must check for null rather than for an empty sequence.
            if (resPage != null && resPage.Content != null && resPage.Content.Any())
            {
                return resPage.Content;
            }

            return null;
        }

        /// <summary>
        /// Return a task with a list of comments in the content.
        /// </summary>
        /// <param name="request">List of comments request.</param>
        /// <returns>Return a task with a list of comments in the content.</returns>
        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // No configuration is passed here, so the base class defaults decide how retries are
            // shown for comments and the other calls below.
            return this.PostAsync<IList<ArticleComment>>(request, this.COMMENTS_NODE);
        }

        /// <summary>
        /// Return a task with a list of answers in the comment.
        /// </summary>
        /// <param name="request">List of answers request.</param>
        /// <returns>Return a task with a list of answers in the comment.</returns>
        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return this.PostAsync<IList<ArticleAnswer>>(request, this.ANSWERS_NODE);
        }

        /// <summary>
        /// Return a task with the comment in the content.
        /// </summary>
        /// <param name="request">Send comment request.</param>
        /// <returns>Return a task with the comment in the content.</returns>
        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return this.PostAsync<ArticleComment>(request, this.COMMENT_NODE);
        }

        /// <summary>
        /// Return a task with the answer in the comment.
        /// </summary>
        /// <param name="request">Send answer request.</param>
        /// <returns>Return a task with the answer in the comment.</returns>
        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return this.PostAsync<ArticleAnswer>(request, this.ANSWER_NODE);
        }

        /// <summary>
        /// Return a task with a result in the content.
        /// </summary>
        /// <param name="request">Remove comment request.</param>
        /// <returns>Return a task with a result in the content.</returns>
        public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
        {
            return this.PostAsync<bool>(request, this.DELETE_COMMENT_NODE);
        }

        /// <summary>
        /// Return a task with a result in the comment.
        /// </summary>
        /// <param name="request">Remove answer request.</param>
        /// <returns>Return a task with a result in the comment.</returns>
        public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
        {
            return this.PostAsync<bool>(request, this.DELETE_ANSWER_NODE);
        }

        /// <summary>
        /// Return a task with a result in the content.
        /// </summary>
        /// <param name="request">Send like request.</param>
        /// <returns>Return a task with a result in the content.</returns>
        public async Task<bool> SendLikeAsync(AlnonixLikeRequest request)
        {
            // No node is named, so the whole GraphQL response is read and success is judged from
            // its error list instead of from a returned value.
            var response = await this.PostAsync<GraphQLResponse>(request);

            // A null response or any GraphQL error counts as failure. A response with no errors is
            // success even if the data is empty.
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Return a task with a result in the comment.
        /// </summary>
        /// <param name="request">Send like comment request.</param>
        /// <returns>Return a task with a result in the comment.</returns>
        public async Task<bool> SendLikeCommentAsync(AlnonixLikeCommentRequest request)
        {
            var response = await this.PostAsync<GraphQLResponse>(request);

            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Return a task with a report comment object.
        /// </summary>
        /// <param name="request">Send report comment request.</param>
        /// <returns>Return a task with a report comment object.</returns>
        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return this.PostAsync<ReportComment>(request, this.REPORT_COMMENT_NODE);
        }

        /// <summary>
        /// Return a task with a report answer object.
        /// </summary>
        /// <param name="request">Send report answer request.</param>
        /// <returns>Return a task with a report answer object.</returns>
        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return this.PostAsync<ReportComment>(request, this.REPORT_ANSWER_NODE);
        }

        /// <summary>
        /// Return a task with a list of favourite in the content.
        /// </summary>
        /// <param name="request">Get favourites request.</param>
        /// <returns>Return a task with a list of favourite in the content.</returns>
        public Task<IList<Favourite>> GetFavouritesAsync(AlnonixFavouritesRequest request)
        {
            return this.PostAsync<IList<Favourite>>(request, this.FAVOURITES_NODE);
        }

        /// <summary>
        /// Return a task with a result in the content.
        /// </summary>
        /// <param name="request">Send favourite request.</param>
        /// <returns>Return a task with a result in the content.</returns>
        public async Task<bool> SendFavouriteAsync(AlnonixAddFavouriteRequest request)
        {
            // Adding a favourite is judged from the error list, like likes, while removing one
            // reads a boolean from its node, so the two report success differently.
            var response = await this.PostAsync<GraphQLResponse>(request);

            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Return a task with a result in the content.
        /// </summary>
        /// <param name="request">Remove favourite request.</param>
        /// <returns>Return a task with a result in the content.</returns>
        public Task<bool> RemoveFavouriteAsync(AlnonixRemoveFavouriteRequest request)
        {
            return this.PostAsync<bool>(request, this.REMOVE_FAVOURITE_NODE);
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        public IDictionary<string, string> GetHeaders()
        {
            // Exposes the same headers used for the service calls, so other code sending requests
            // to this site carries the same site and admin scope.
            return this.GetServiceHeaders();
        }

        /// <summary>
        /// Returns the service headers.
        /// </summary>
        /// <returns>The service headers.</returns>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site header is fixed to this service's site value, so every request goes to the
            // same site whatever the request contains.
            var dictionary = new Dictionary<string, string>
            {
                { Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.Name, Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.AlnonixValue }
            };

            // The admin profile is read each time headers are built, so turning admin mode on or
            // off takes effect on the next request without recreating the service.
            var adminProfile = Brarovo.Solrivik.Comun.Utils.Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                // Added only for an enabled admin profile. A missing or disabled profile sends no
                // admin-scope header at all rather than "false".
                dictionary.Add(Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return dictionary;
        }
    }
}
