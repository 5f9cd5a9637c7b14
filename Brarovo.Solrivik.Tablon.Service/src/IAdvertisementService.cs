/*
 * Declares the advertisement contract: category and field lookups, paged and single advertisement
 * queries, image URLs or bytes, and per-advertisement actions such as favoriting, deal marking,
 * removal, contact, sharing and reporting. The lookup and query methods take an optional
 * ServiceConfiguration that defaults to null, while the action methods return Task<object> rather
 * than a typed result.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Tablon.Service
{
    public interface IAdvertisementService
    {

        Task<List<Category>> GetAllCategoriesAsync(ServiceConfiguration serviceConfiguration = null);
        /// <summary>
        /// Return the image URL
        /// </summary>
        /// <param name="imageId">imageid propety on Image object</param>
        string GetAdvertisementImageURL(string categoryId, string advertisementId, string imageId);

		/// <summary>
		/// Category and field image URLs need only the category and image ids, not an advertisement
		/// id.
		/// </summary>
		string GetCategoryImageURL(string categoryId, string imageId);

		string GetFieldImageURL(string categoryId, string imageId);
		/// <summary>
		/// Return the list of all type for a publication
		/// </summary>
		/// <param name="serviceConfiguration">Service configuration</param>
		/// <returns>Return a task of list strings</returns>
		Task<List<string>> GetAdvertisementTypesAsync(ServiceConfiguration serviceConfiguration = null);

        Task<AdvertisementPage> GetAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null);

        Task<Advertisement> GetAdvertisementAsync(string advertisementId, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// loadingOverlay defaults to false here, unlike GetUserDataAsync, which defaults it to
        /// true.
        /// </summary>
        Task<CategoryFields> GetCategoryFieldsAsync(string categoryId, bool loadingOverlay = false);

		Task<object> SetFavorite(string advertisementId);
		Task<object> SetUnfavorite(string advertisementId);
		Task<object> SetDoneDeal(string advertisementId);
		Task<object> SetUnDoneDeal(string advertisementId);
		Task<object> RemoveAdvertisement(string advertisementId);
		Task<object> SendContact(string advertisementId, Contact content);
		Task<object> SendShared(string advertisementId, Shared content);
		/// <summary>
		/// Reports reuse the Contact payload type that SendContact takes.
		/// </summary>
		Task<object> SendReport(string advertisementId, Contact content);
        Task<RangePrice> GetRangePriceAsync(string countryId, string categoryId, bool isFavorites, bool loadingOverlay = false);
        Task<Category> GetCategoryDetail(string categoryId);
        Task<Advertisement> SaveAdvertisement(AdvertisementForm advertisement);
        /// <summary>
        /// Returns raw image bytes for the same three ids that GetAdvertisementImageURL builds a
        /// URL from.
        /// </summary>
        Task<byte[]> GetAdvertisementImage(string categoryId, string advertisementId, string imageId);
    }
}
