/*
 * Gives one entry point to the advertisement and booking endpoints. It lists and pages
 * advertisements; fetches, creates, updates and removes them; builds image URLs or downloads image
 * bytes; renews the CSRF token; and sends booking requests with their approve, confirm, reject and
 * remove steps. Each method fills a path template through FormatWith and returns the unawaited
 * task of a request helper inherited from WeShareBaseService. Report and share calls send
 * key/value parameters and set AvoidBackendExceptionHandling.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class AdvertisementService : WeShareBaseService, IAdvertisementService
    {
        readonly string ADVERTISEMENT_TYPES = $"/api/enums/advertisements/types";

        readonly string ADVERTISEMENT_IMAGE = $"/res/images/categories/{{categoryIdValue}}/ads/{{advertisementIdValue}}/{{imageIdValue}}";

        readonly string GET_ADVERTISEMENT = $"/api/advertisements/{{advertisementIdValue}}";

        readonly string CREATE_ADVERTISEMENT = $"/api/myAdvertisements";

        readonly string UPDATE_ADVERTISEMENT = $"/api/myAdvertisements/{{advertisementIdValue}}";

        /// <summary>
        /// Update and removal share the same path. Only the HTTP verb tells them apart: PUT in
        /// CreateAdvertisement and DELETE in RemoveAdvertisement.
        /// </summary>
        readonly string REMOVE_ADVERTISEMENT = $"/api/myAdvertisements/{{advertisementIdValue}}";

        readonly string CREATE_CSRF_TOKEN = $"/api/csrf/new";

        readonly string UPDATE_CSRF_TOKEN = $"/api/csrf/refresh";

        readonly string MASSIVE_EXPRESS_REQUEST = $"/api/books/expressMassiveRequest";

        readonly string REQUEST_SELECTED = $"/api/books/new";

        readonly string APPROVE_REQUEST = $"/api/books/{{id}}/approve";

        readonly string CONFIRM_REQUEST = $"/api/books/{{id}}/confirm";

        readonly string REJECT_REQUEST = $"/api/books/{{id}}/reject";

        readonly string REMOVE_REQUEST = $"/api/books/{{id}}";

        readonly string SHARED = $"/api/advertisements/{{advertisementIdValue}}/share";

        readonly string REPORT = $"/api/advertisements/{{advertisementIdValue}}/report";

        /// <summary>
        /// These are the keys of the parameter dictionaries built in SendReport and SendShared, so
        /// changing one changes the parameter name sent.
        /// </summary>
        readonly string COMMENT = "comment";

        readonly string LANGUAGE = "language";

        readonly string EMAIL = "email";

        public Task<List<string>> GetAdvertisementTypesAsync(ServiceConfiguration serviceConfiguration = null)
        {
            // A caller configuration, when given, replaces the cached default rather than merging
            // with it.
            return GetAsync<List<string>>(ADVERTISEMENT_TYPES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
        }


        public Task<AdvertisementPage> GetAdvertisementsAsync(AdvertisementsPaging paging,
            ServiceConfiguration serviceConfiguration = null)
        {
            // The listing methods differ only in which path the paging object provides: GetPath
            // here, GetPublishPath and GetRequestedPath below. Each fills the same pagingValue
            // slot from the escaped, encoded paging string.
            var endpoint = paging.GetPath().FormatWith(
            pagingValue => paging.GetEscapedString().ToStringEncoded()
            );

            return GetAsync<AdvertisementPage>(endpoint, serviceConfiguration);
        }

        public Task<AdvertisementPage> GetPublishedAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = paging.GetPublishPath().FormatWith(
            pagingValue => paging.GetEscapedString().ToStringEncoded()
            );

            return GetAsync<AdvertisementPage>(endpoint, serviceConfiguration);
        }

        public Task<AdvertisementPage> GetRequestedAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = paging.GetRequestedPath().FormatWith(
            pagingValue => paging.GetEscapedString().ToStringEncoded()
            );
            return GetAsync<AdvertisementPage>(endpoint, serviceConfiguration);
        }

        /// <summary>
        /// This overload is chosen at compile time by the argument's declared type. It builds the
        /// path the same way but calls GetRequestedPath on AdvertisementsRequestPaging.
        /// </summary>
        public Task<AdvertisementPage> GetRequestedAdvertisementsAsync(AdvertisementsRequestPaging paging, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = paging.GetRequestedPath().FormatWith(
           pagingValue => paging.GetEscapedString().ToStringEncoded()
           );
            return GetAsync<AdvertisementPage>(endpoint, serviceConfiguration);
        }

        public Task<object> RemoveAdvertisement(string advertisementId)
        {
            var endpoint = REMOVE_ADVERTISEMENT.FormatWith(
               advertisementIdValue => advertisementId
               );
            return DeleteAsync<object>(endpoint);
        }

        /// <summary>
        /// Only builds the absolute address through PrepareUrl and sends no request.
        /// GetAdvertisementImage below uses the same template but downloads the bytes.
        /// </summary>
        public string GetAdvertisementImageURL(string categoryId, string advertisementId, string imageId)
        {
            var endpoint = ADVERTISEMENT_IMAGE.FormatWith(
                categoryIdValue => categoryId,
                advertisementIdValue => advertisementId,
                imageIdValue => imageId);
            return PrepareUrl(endpoint);
        }

        public Task<Advertisement> GetAdvertisementAsync(string advertisementId, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = GET_ADVERTISEMENT.FormatWith(advertisementIdValue => advertisementId);
            return GetAsync<Advertisement>(endpoint, null, serviceConfiguration ?? new ServiceConfiguration());
        }

        public Task<byte[]> GetAdvertisementImage(string categoryId, string advertisementId, string imageId)
        {
            var endpoint = ADVERTISEMENT_IMAGE.FormatWith(
                categoryIdValue => categoryId,
                advertisementIdValue => advertisementId,
                imageIdValue => imageId
                );
            return GetImageAsync(endpoint, null, new ServiceConfiguration { LoadingOverlay = false });
        }

        /// <summary>
        /// The Id decides the verb. Null POSTs a new advertisement; any other value, even an empty
        /// string, is PUT to the update path without the caller's configuration.
        /// </summary>
        public Task<Advertisement> CreateAdvertisement(AdvertisementForm form, ServiceConfiguration serviceConfiguration = null)
        {
            if (form.Id == null)
            {
                return PostJsonAsync<Advertisement>(CREATE_ADVERTISEMENT, form, null, serviceConfiguration);
            }
            else
            {
                var endpoint = UPDATE_ADVERTISEMENT.FormatWith(advertisementIdValue => form.Id);
                return PutJsonAsync<Advertisement>(endpoint, form);
            }
        }


        public Task CreateOrUpdateToken(ServiceConfiguration servicerConfigurarion = null)
        {
            var service = (Dictionary<string, object>)ConfigurationFacade.Configuration.Tablon;
            // Throws if Tablon lacks a csrfToken entry or holds a non-string there. A blank token
            // requests a new one; otherwise the existing token is refreshed.
            if (string.IsNullOrWhiteSpace((string)service["csrfToken"]))
            {
                return GetAsync<object>(CREATE_CSRF_TOKEN, servicerConfigurarion);
            }
            return GetAsync<object>(UPDATE_CSRF_TOKEN, servicerConfigurarion);
        }

        /// <summary>
        /// Returns the base headers unchanged, so this service sends exactly what
        /// WeShareBaseService sends.
        /// </summary>
        protected override System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            return base.GetServiceHeaders();
        }

        public Task<List<AdvertisementRequest>> SendMassiveExpressRequest(AdvertisementFilter filters, ServiceConfiguration serviceConfiguration = null)
        {
            // The whole filter object is the JSON body, and the response is read as a list of
            // AdvertisementRequest.
            return PostJsonAsync<List<AdvertisementRequest>>(MASSIVE_EXPRESS_REQUEST, filters, null, serviceConfiguration);
        }

        public Task<List<AdvertisementRequest>> SendSelectedRequest(List<AdvertisementRequest> requestList, ServiceConfiguration serviceConfiguration = null)
        {
            return PostJsonAsync<List<AdvertisementRequest>>(REQUEST_SELECTED, requestList, null, serviceConfiguration);
        }

        /// <summary>
        /// Approve, confirm and reject each send null as the JSON body of a PUT to their own action
        /// path, built from the same {id} slot.
        /// </summary>
        public Task<Advertisement> SendApproveRequest(string advertisementId, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = APPROVE_REQUEST.FormatWith(
               id => advertisementId
               );
            return PutJsonAsync<Advertisement>(endpoint, null, null, serviceConfiguration);
        }

        public Task<Advertisement> SendConfirmRequest(string advertisementId, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = CONFIRM_REQUEST.FormatWith(
               id => advertisementId
               );
            return PutJsonAsync<Advertisement>(endpoint, null, null, serviceConfiguration);
        }

        public Task<Advertisement> SendRejectRequest(string advertisementId, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = REJECT_REQUEST.FormatWith(
               id => advertisementId
               );
            return PutJsonAsync<Advertisement>(endpoint, null, null, serviceConfiguration);
        }

        public Task<object> RemoveRequest(string advertisementId)
        {
            // The advertisement id fills the {id} slot of the books path, and the call goes out as
            // a DELETE.
            var endpoint = REMOVE_REQUEST.FormatWith(
               id => advertisementId
               );
            return DeleteAsync<object>(endpoint);
        }



        public Task<object> SendReport(string advertisementId, Contact content)
        {
            var endpoint = REPORT.FormatWith(
               advertisementIdValue => advertisementId
               );
            // content must not be null, but Comment and Language may be, since Dictionary accepts
            // null values. The pairs go through PostAsync, not PostJsonAsync.
            var parameters = new Dictionary<string, string>
            {
                {COMMENT, content.Comment},
                {LANGUAGE, content.Language}
            };
            return PostAsync<object>(endpoint, parameters, new ServiceConfiguration { AvoidBackendExceptionHandling = true });
        }

        public Task<object> SendShared(string advertisementId, Model.Shared content)
        {
            var endpoint = SHARED.FormatWith(
                advertisementIdValue => advertisementId
                );
            var parameters = new Dictionary<string, string>
            {
                {EMAIL, content.Email},
                {COMMENT, content.Comment},
                {LANGUAGE, content.Language}
            };
            // Unlike SendReport, sharing sends email, comment and language through GetAsync, with
            // the dictionary in the parameters slot.
            return GetAsync<object>(endpoint, parameters, new ServiceConfiguration { AvoidBackendExceptionHandling = true });
        }

    }
}
