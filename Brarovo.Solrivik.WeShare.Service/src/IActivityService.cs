/*
 * Declares an asynchronous contract for activity screens: loading categories and their fields,
 * creating and fetching advertisements, paging requested ones, sending or removing requests, and
 * fetching image bytes. Each member repeats a signature from ICategoryService or
 * IAdvertisementService, so one class implementing all three can satisfy them with the same
 * methods.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    public interface IActivityService
    {
        /// <summary>
        /// Get all categories
        /// </summary>
        Task<List<Category>> GetAllCategoriesAsync(ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Get category fields
        /// </summary>
        Task<CategoryFields> GetCategoryFieldsAsync(string categoryId, bool loadingOverlay = false);

        /// <summary>
        /// Returns the created Advertisement; the configuration parameter is optional and defaults
        /// to null.
        /// </summary>
        Task<Advertisement> CreateAdvertisement(AdvertisementForm form, ServiceConfiguration servicerConfigurarion = null);

        /// <summary>
        /// Returns a bare Task, so callers learn of completion or failure only by awaiting it.
        /// </summary>
        Task CreateOrUpdateToken(ServiceConfiguration servicerConfigurarion = null);

        Task<Advertisement> GetAdvertisementAsync(string advertisementId, ServiceConfiguration serviceConfiguration = null);

        Task<AdvertisementPage> GetRequestedAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Takes and returns a list of AdvertisementRequest, so several requests go out in one
        /// call.
        /// </summary>
        Task<List<AdvertisementRequest>> SendSelectedRequest(List<AdvertisementRequest> requestList, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Unlike its neighbours it takes no ServiceConfiguration and yields an untyped object.
        /// </summary>
        Task<object> RemoveRequest(string advertisementId);

        /// <summary>
        /// Get Advertisement Image
        /// </summary>
        Task<byte[]> GetAdvertisementImage(string categoryId, string advertisementId, string imageId);
    }
}
