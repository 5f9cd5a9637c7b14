/*
 * Wraps the TravelIn GraphQL backend. Each method passes a typed request object and the name of
 * the node it expects to the base PostAsync or GetAsync, and gets back a typed model. List queries
 * share the contents node and single items share the content node, while each method's
 * ServiceConfiguration sets caching and retry behaviour. GetServiceHeaders overrides the base
 * header hook: it tags the TravelIn site and adds an admin scope flag when the current user's
 * admin profile is enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using static Brarovo.Solrivik.Comun.Utils.IEnumerableExtensions;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service
{
    public class TravelInService : BaseQLService, ITravelInService
    {
        /// <summary>
        /// These are the node names passed with each request. Several queries share CONTENTS_NODE
        /// or CONTENT_DETAIL_NODE, so the request type, not the node, tells them apart.
        /// </summary>
        readonly string CONTENTS_NODE = "contents";
        readonly string CATEGORY_NODE = "category";
        readonly string CONTENT_DETAIL_NODE = "content";
        readonly string COMMENTS_NODE = "comments";
        readonly string COMMENT_NODE = "comment";
        readonly string ANSWERS_NODE = "answers";
        readonly string ANSWER_NODE = "answer";
        readonly string DELETE_COMMENT_NODE = "deleteComment";
        readonly string DELETE_ANSWER_NODE = "deleteAnswer";
        readonly string RATING_DETAIL_NODE = "rating";

        public Task<ArticleContentPage> GetCitiesAsync(TravelInCitiesRequest request)
        {
            // The cities, header, articles and visit-in lists all force InvalidateCache with
            // UseCache on, and use RetryModal rather than RetryToast.
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { InvalidateCache = true, UseCache = true, RetryModal = true, RetryToast = false });
        }

        public async Task<string> GetNearestCityIdAsync(TravelInNearestCityIdRequest request)
        {
            // Uses GetAsync rather than PostAsync, with retries off and exception handling
            // avoided.
            var cities = await GetAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidExceptionHandling = true });

            // Each null-conditional step turns a missing page, missing Content or an empty list
            // into a null id. Otherwise the first item's ContentId is returned; items [A, B] give
            // A's id.
            return cities?.Content?.ToList()?.FirstOrDefault()?.ContentId;
        }

        public Task<ArticleContent> GetCityAsync(TravelInCityRequest request)
        {
            // No ServiceConfiguration is passed here.
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE); 
        }

        public Task<ArticleContentPage> GetNearestCitiesAsync(TravelInNearestCitiesRequest request)
        {
            try
            {
                // Uses the same configuration as GetNearestCityIdAsync, but sent through
                // PostAsync.
                return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { RetryModal = false, RetryToast = false, AvoidPopupException = true, AvoidExceptionHandling = true });
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Task<ArticleContentPage> GetCitiesByCategoryAsync(TravelInCitiesByCategoryIdRequest request)
        {
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE);
        }

        public Task<ArticleContentPage> GetHeaderAsync(TravelInHeaderRequest request)
        {
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { InvalidateCache = true, UseCache = true, RetryModal = true, RetryToast = false });
        }

        public Task<ArticleContentPage> GetArticlesAsync(TravelInArticlesRequest request)
        {
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { InvalidateCache = true, UseCache = true, RetryModal = true, RetryToast = false });
        }

        public Task<ArticleContent> GetArticleAsync(TravelInArticleRequest request, bool invalidateCache = false)
        {
            // Single article and place details use the cache, and the caller decides whether to
            // invalidate it.
            return PostAsync<ArticleContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true });
        }

        public Task<ArticleContentPage> GetVisitInsAsync(TravelInVisitInRequest request)
        {
            return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, new ServiceConfiguration() { InvalidateCache = true, UseCache = true, RetryModal = true, RetryToast = false });
        }

        public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
        {
            // Comment and answer reads, writes and deletions pass no configuration; the delete
            // calls read a bool straight from their node.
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

        public Task<TravelInPlacePage> GetPlacesAsync(TravelInPlacesRequest request, ServiceConfiguration serviceConfiguration = null)
        {
            // Both overloads forward serviceConfiguration unchanged, including null when the
            // caller leaves it out; the request type selects the overload.
            return PostAsync<TravelInPlacePage>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<TravelInPlacePage> GetPlacesAsync(TravelInPlacesInLocationRequest request, ServiceConfiguration serviceConfiguration = null)
        {
            return PostAsync<TravelInPlacePage>(request, CONTENTS_NODE, serviceConfiguration);
        }

        public Task<CategoriesFather> GetCategoryAsync(TravelInCategoryRequest request, bool invalidateCache = false)
        {
            // Categories are fetched with GetAsync rather than PostAsync, cached, with
            // invalidation left to the caller.
            return GetAsync<CategoriesFather>(
                request: request, 
                nodeName: CATEGORY_NODE,
                serviceConfiguration: new ServiceConfiguration()
                {
                    UseCache = true,
                    InvalidateCache = invalidateCache
                });
        }

        public Task<TravelInPlaceContent> GetPlaceAsync(TravelInPlaceRequest request, bool invalidateCache = false)
        {
            return PostAsync<TravelInPlaceContent>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true });
        }

        public Task<TravelInRatingPlace> SendRatingPlaceAsync(TravelInRatingPlaceRequest request)
        {
            // Passes a new ServiceConfiguration with every property left at its default.
            return PostAsync<TravelInRatingPlace>(request, RATING_DETAIL_NODE, new ServiceConfiguration());
        }

        public async Task<bool> SendLikeAsync(ArticleLikeRequest request)
        {
            // Calls the base PostAsync overload that takes no node name and returns a
            // GraphQLResponse, so success is judged from its Errors list.
            var result = await base.PostAsync<GraphQLResponse>(request);

            // Returns true only when a response arrived and its Errors are null or empty; a null
            // response or any error gives false.
            return result is object && result.Errors.IsNullOrEmpty();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The TravelIn site header is always present; the admin scope entry can only be added
            // on top of it.
            IDictionary<string, string> headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.TravelInValue }
            };

            var result = Facades.Get<IInetGecoUserService>();
            var profile = result.AdminProfile;

            // Added only when an admin profile exists and is enabled; the value is
            // Boolean.TrueString lowercased, that is "true".
            if (profile is object && profile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, Boolean.TrueString.ToLower());
            }

            return headers;
        }
        /// <summary>
        /// Public pass-through that exposes the protected header set to outside callers.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }
    }
}
