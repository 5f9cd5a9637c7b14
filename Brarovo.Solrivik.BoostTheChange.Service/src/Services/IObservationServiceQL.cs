/*
 * Declares asynchronous operations for observations, their categories and subcategories, official
 * responses and category suggestions, each taking a request object and returning a task of a model
 * type.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IObservationServiceQL
    {
        Task<ObservationCategoryPageItem> GetCategories(CategoryRequest request, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// invalidateCache is optional and defaults to false, so callers may leave it out.
        /// </summary>
        Task<ObservationCategory> GetCategoriesSubCategoriesAsync(SubCategoryRequest request, bool invalidateCache = false);
        Task<BCBaseElement> GetObservation(ObservationRequest request);
        // Call service to get new observations 
        Task<ObservationPageItem> GetObservations(ObservationsRequest request, ServiceConfiguration serviceConfiguration);
        // Call service to get new observations 
        Task<ObservationPageItem> GetObservationsByOrderASC(ObservationsByOrderASCRequest request, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// Takes only the request, with no ServiceConfiguration, unlike GetObservations.
        /// </summary>
        Task<ObservationPageItem> GetInspiredObservations(InspiredObservationsRequest request);
        Task<Content> SendNewCategorySuggestionAsync(NewSubcategoryRequest request);
        /// <summary>
        /// Takes the same request and configuration types as GetObservations and returns the same
        /// ObservationPageItem page type.
        /// </summary>
        Task<ObservationPageItem> GetCategoriesByTagAsync(ObservationsRequest request, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// Gives its outcome as a bool rather than a content response.
        /// </summary>
        Task<bool> RemoveObservationAsync(BCRemoveContentRequest request);
        Task<BCOfficialResponses> GetOfficialResponse(OfficialResponseRequest request);
    }
}
