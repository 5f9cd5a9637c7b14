/*
 * Declares an asynchronous contract for the advertisement lifecycle: listing and paging
 * advertisements, creating and removing them, moving a request through send, approve, confirm,
 * reject and remove, and sending reports and shares. Image access comes in two forms, a URL string
 * returned synchronously and a byte array fetched asynchronously. Most members take an optional
 * ServiceConfiguration that defaults to null.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    public interface IAdvertisementService
    {
        /// <summary>
        /// Get image url service
        /// </summary>
        string GetAdvertisementImageURL(string categoryId, string advertisementId, string imageId);

        /// <summary>
        /// Get advertisements types
        /// </summary>
        Task<List<string>> GetAdvertisementTypesAsync(ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Get advertisements list
        /// </summary>
        Task<AdvertisementPage> GetAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null);

        Task<AdvertisementPage> GetPublishedAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Overloaded on the paging type, AdvertisementsPaging here and AdvertisementsRequestPaging
        /// below; the compiler chooses by the static type of the argument.
        /// </summary>
        Task<AdvertisementPage> GetRequestedAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null);

        Task<AdvertisementPage> GetRequestedAdvertisementsAsync(AdvertisementsRequestPaging paging, ServiceConfiguration serviceConfiguration = null);

        Task<Advertisement> GetAdvertisementAsync(string advertisementId, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Returns an untyped object and takes no ServiceConfiguration, unlike the fetch methods
        /// above.
        /// </summary>
        Task<object> RemoveAdvertisement(string advertisementId);

        /// <summary>
        /// Get Advertisement Image
        /// </summary>
        Task<byte[]> GetAdvertisementImage(string categoryId, string advertisementId, string imageId);

        Task<Advertisement> CreateAdvertisement(AdvertisementForm form, ServiceConfiguration servicerConfigurarion = null);

        Task CreateOrUpdateToken(ServiceConfiguration servicerConfigurarion = null);

        /// <summary>
        /// Sends requests for everything matching a filter rather than a chosen list, and returns a
        /// list of AdvertisementRequest.
        /// </summary>
        Task<List<AdvertisementRequest>> SendMassiveExpressRequest(AdvertisementFilter filters, ServiceConfiguration serviceConfiguration = null);

        Task<List<AdvertisementRequest>> SendSelectedRequest(List<AdvertisementRequest> requestList, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Approve, confirm and reject each take only an advertisement id and return an
        /// Advertisement.
        /// </summary>
        Task<Advertisement> SendApproveRequest(string advertisementId, ServiceConfiguration serviceConfiguration = null);

        Task<Advertisement> SendConfirmRequest(string advertisementId, ServiceConfiguration serviceConfiguration = null);

        Task<Advertisement> SendRejectRequest(string advertisementId, ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// RemoveRequest, SendReport and SendShared take no ServiceConfiguration and return an
        /// untyped object; SendReport carries a Contact body and SendShared a Shared body.
        /// </summary>
        Task<object> RemoveRequest(string advertisementId);

        Task<object> SendReport(string advertisementId, Contact content);

        Task<object> SendShared(string advertisementId, Shared content);
    }
}
