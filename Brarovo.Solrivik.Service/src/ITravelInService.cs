/*
 * Declares the asynchronous contract for travel content. Cities, articles, categories, places and
 * visit-ins are read with one request object per call, and comments, answers, ratings and likes
 * are sent or removed the same way. Reads return pages or single content items, while the remove
 * and like calls report a bool.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service
{
	/// <summary>
	/// Travel In Service.
	/// </summary>
	public interface ITravelInService
    {
        Task<ArticleContentPage> GetCitiesAsync(TravelInCitiesRequest request);
        /// <summary>
        /// Unlike the other reads, this one yields a bare string id rather than article content.
        /// </summary>
        Task<string> GetNearestCityIdAsync(TravelInNearestCityIdRequest request);
        Task<ArticleContent> GetCityAsync(TravelInCityRequest request);
        Task<ArticleContentPage> GetNearestCitiesAsync(TravelInNearestCitiesRequest request);
        Task<ArticleContentPage> GetCitiesByCategoryAsync(TravelInCitiesByCategoryIdRequest request);
        Task<ArticleContentPage> GetHeaderAsync(TravelInHeaderRequest request);
        Task<ArticleContentPage> GetArticlesAsync(TravelInArticlesRequest request);
        /// <summary>
        /// Callers that omit invalidateCache pass false. Only the article, category and place
        /// lookups take this flag.
        /// </summary>
        Task<ArticleContent> GetArticleAsync(TravelInArticleRequest request, bool invalidateCache = false);
        Task<ArticleContentPage> GetVisitInsAsync(TravelInVisitInRequest request);
        Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request);
        Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request);
        Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request);
        Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request);
        Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request);
        Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request);
		Task<CategoriesFather> GetCategoryAsync(TravelInCategoryRequest request, bool invalidateCache = false);
		/// <summary>
		/// Two overloads share this name and differ only in request type: a plain places request or
		/// a places-in-location request. Both return a TravelInPlacePage and take an optional
		/// ServiceConfiguration that defaults to null.
		/// </summary>
		Task<TravelInPlacePage> GetPlacesAsync(TravelInPlacesRequest request, ServiceConfiguration serviceConfiguration = null);
		Task<TravelInPlacePage> GetPlacesAsync(TravelInPlacesInLocationRequest request, ServiceConfiguration serviceConfiguration = null);
		Task<TravelInPlaceContent> GetPlaceAsync(TravelInPlaceRequest request, bool invalidateCache = false);
        Task<TravelInRatingPlace> SendRatingPlaceAsync(TravelInRatingPlaceRequest request);
        Task<bool> SendLikeAsync(ArticleLikeRequest request);
        /// <summary>
        /// This is the only member here whose result is a plain dictionary rather than a task.
        /// </summary>
        IDictionary<string, string> GetHeaders();
    }
}
