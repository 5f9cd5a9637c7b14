using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Utils;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System.Linq;
using Brarovo.Solrivik.Comun;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Sends GraphQL requests for the ZH site: articles, search, customer care pages, comments,
    /// answers, likes, favourites and reports. Every request carries the headers built by
    /// GetServiceHeaders.
    /// </summary>
    public class ZHService : BaseQLService, IZHService
    {
        #region Constants
        /// <summary>
        /// Node name to retrieve contents
        /// </summary>
        private readonly string CONTENTS_NODE = "contents";

        /// <summary>
        /// Node name to retrieve content detail
        /// </summary>
        private readonly string CONTENT_DETAIL_NODE = "content";

        /// <summary> Nodo name to retrieve advanced search content detail</summary>
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        /// <summary>
        /// Nodo name to retrieve comments
        /// </summary>
        private readonly string COMMENTS_NODE = "comments";

        /// <summary>
        /// Nodo name to retrieve user answer
        /// </summary>
        private readonly string ANSWERS_NODE = "answers";

        /// <summary>
        /// Nodo name to send comment
        /// </summary>
        private readonly string COMMENT_NODE = "comment";

        /// <summary>
        /// Nodo name to send user answer
        /// </summary>
        private readonly string ANSWER_NODE = "answer";

        /// <summary>Value of favourite nodes on response, to identify response boolean values</summary>
        private readonly string FAVOURITES_NODE = "userFavourites";

        /// <summary>Value of remove comment nodes on response, to identify response boolean values</summary>
        private readonly string DELETE_COMMENT_NODE = "deleteComment";

        /// <summary>Value of remove answer nodes on response, to identify response boolean values</summary>
        private readonly string DELETE_ANSWER_NODE = "deleteAnswer";

        /// <summary>Value of remove favourite nodes on response, to identify response boolean values</summary>
        private readonly string REMOVE_FAVOURITE_NODE = "removeFavourite";

        /// <summary>Node name to set user report on comments</summary>
        private readonly string REPORT_COMMENT_NODE = "reportComment";

        /// <summary>Node name to set user report on answers</summary>
        private readonly string REPORT_ANSWER_NODE = "reportAnswer";

        #endregion

        #region Private methods

        /// <summary>
        /// Rebuilt on every call, so a change to the admin profile applies to the next request
        /// without recreating the service.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var customHeaders = new Dictionary<string, string>()
            { { SiteHeadersGlobals.Name, SiteHeadersGlobals.ZHValue } };

            // The admin profile is read at request time; when it is null or disabled, only the
            // site header is sent.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                // Only this key is added after construction, so Add cannot collide with the site
                // header unless both constants share a name.
                customHeaders.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return customHeaders;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Get header site information
        /// </summary>
        /// <param name="request">request</param>
        /// <param name="invalidateCache"></param>
        /// <returns></returns>
        public Task<Header> GetHeaderAsync(ZHHeaderRequest request, bool invalidateCache)
        {
            // The node name is empty, unlike the other calls. Both retry flags are off, so a
            // failed header load shows neither a modal nor a toast.
            return PostAsync<Header>(request, string.Empty, new ServiceConfiguration() { RetryModal = false, RetryToast = false });
        }

        /// <summary>
        /// Retrieve article contents
        /// </summary>
        /// <param name="request">Request containing filters, page size, offset,...</param>
        /// <param name="invalidateCache">Flag whether cache needs to be invalidated or not</param>
        /// <returns>Data</returns>
        public Task<ArticleContentPage> GetArticlesAsync(ZHArticlesRequest request, bool invalidateCache = false)
        {
            // An offset of zero marks the first page. A failure there gets a blocking retry modal
            // because nothing is on screen yet. Later pages only get a toast, so the loaded list
            // stays visible.
            bool firstPageRequest = request.Offset == 0;

            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = firstPageRequest,
                    RetryToast = !firstPageRequest
                });
        }

        /// <summary>
        /// Retrive content detail from identifier
        /// </summary>
        /// <param name="request">Request with identifier</param>
        /// <returns></returns>
        public Task<ArticleContent> GetArticleAsync(ZHArticleRequest request)
        {
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = true,
                    RetryToast = false
                });
        }

        /// <summary>
        /// Gets articles according to input search
        /// </summary>
        /// <param name="request">request with search</param>
        public async Task<IEnumerable<ArticleContent>> GetArticlesByInputSearch(ZHArticleSearchRequest request)
        {
            // Advanced search reads a different node from the paged article list, but its result
            // has the same page shape.
            var response = await PostAsync<ArticleContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE,
                new ServiceConfiguration()
                {
                    RetryModal = true,
                    RetryToast = false
                });

            // A null response, a null list and an empty list all come back as null, so callers
            // test for null rather than for an empty list.
            return response != null && response.Content != null && response.Content.Any() ? response.Content : null;
        }

        /// <summary>
        /// Retrieve articles comments
        /// </summary>
        /// <param name="request">Request with article identifier</param>
        /// <returns>Comments list</returns>
        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // No ServiceConfiguration is passed, so retry behaviour is whatever PostAsync uses by
            // default.
            return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE);
        }

        /// <summary>
        /// Retrieve user answers
        /// </summary>
        /// <param name="request">Request with selected article identifier</param>
        /// <returns>Answers list</returns>
        public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
        {
            return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE);
        }

        /// <summary>
        /// Send comment for article
        /// </summary>
        /// <param name="request">Request with comment information</param>
        /// <returns>Content comment</returns>
        public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
        {
            return PostAsync<ArticleComment>(request, COMMENT_NODE);
        }

        public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
        {
            return PostAsync<ArticleAnswer>(request, ANSWER_NODE);
        }

        /// <summary>
        /// The result is the boolean held under the deleteComment node.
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
        /// Send like on article
        /// </summary>
        /// <param name="request">Request with like information</param>
        /// <returns>True if operation success, false in other case</returns>
        public async Task<bool> SendLikeAsync(ZHLikeRequest request)
        {
            // No node is given, so the whole GraphQL envelope is returned rather than one data
            // field.
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            // Success means a response arrived with no errors listed. The data payload is not
            // inspected.
            return response != null && response.Errors.IsNullOrEmpty();
        }

        public async Task<bool> SendLikeCommentAsync(ZHLikeCommentRequest request)
        {
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Comment and answer reports both map to ReportComment and differ only in the node read.
        /// </summary>
        public Task<CategoriesFather> GetSubcategoriesAsync(ZHSubcategoriesRequest request, bool invalidateCache = false)
        {
            return PostAsync<CategoriesFather>(request, "category",
                new ServiceConfiguration() { UseCache = true, InvalidateCache = invalidateCache });
        }

        public Task<ReportComment> SendReportCommentAsync(ArticleReportCommentRequest request)
        {
            return PostAsync<ReportComment>(request, REPORT_COMMENT_NODE);
        }

        public Task<ReportComment> SendReportAnswerAsync(ArticleReportAnswerRequest request)
        {
            return PostAsync<ReportComment>(request,  REPORT_ANSWER_NODE);
        }

        /// <summary>
        /// Retrieve customercare contents
        /// </summary>
        /// <param name="request">Request containing filters, page size, offset,...</param>
        /// <param name="invalidateCache">Flag whether cache needs to be invalidated or not</param>
        /// <returns>Response content</returns>
        public Task<ArticleContentPage> GetCustomerCareArticleAsync(ZHCustomerCareRequest request, bool invalidateCache)
        {
            // Uses the same contents node as GetArticlesAsync, but always retries with a modal
            // whatever the offset.
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration()
            {
                RetryModal = true,
                RetryToast = false
            });
        }

        /// <summary>
        /// Retrieve user favourites
        /// </summary>
        /// <param name="request">Request including article identifier</param>
        /// <returns>Favourites list</returns>
        public Task<IList<Favourite>> GetFavouritesAsync(ZHFavouritesRequest request)
        {
            return PostAsync<IList<Favourite>>(request, FAVOURITES_NODE);
        }

        /// <summary>
        /// Set user article as favourite
        /// </summary>
        /// <param name="request">Request with article identifier</param>
        /// <returns>True if operation success, false in other case</returns>
        public async Task<bool> SendFavouriteAsync(ZHAddFavouriteRequest request)
        {
            // Success is decided the same way as for likes: a response with no GraphQL errors.
            GraphQLResponse response = await PostAsync<GraphQLResponse>(request);
            return response != null && response.Errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Remove user article as favourite
        /// </summary>
        /// <param name="request">Request with article identifier</param>
        /// <returns>True if operation success, false in other case</returns>
        public Task<bool> RemoveFavouriteAsync(ZHRemoveFavouriteRequest request)
        {
            // Unlike adding a favourite, removal reads a boolean from the removeFavourite node, so
            // a false payload counts as failure even when there are no errors.
            return PostAsync<bool>(request, REMOVE_FAVOURITE_NODE);
        }

        /// <summary>
        /// Retrieve service headers
        /// </summary>
        /// <returns>Service headers</returns>
        public IDictionary<string, string> GetHeaders()
        {
            // Exposes the same headers for callers that build requests outside PostAsync.
            return GetServiceHeaders();
        }

        #endregion
    }
}
