/*
 * Calls REST endpoints for categories, advertisements, booking requests, CSRF tokens and
 * advertisement images. Each method builds a relative path and hands it to a request helper
 * inherited from WeShareBaseService. Path templates are read-only fields, and methods that need an
 * id fill the brace placeholders through FormatWith before sending. CreateOrUpdateToken reads the
 * shared configuration to decide which token endpoint to call.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class ActivityService : WeShareBaseService, IActivityService
    {
        readonly string CATEGORIES = $"/api/categories/enabledAndGroups";

        /// <summary>
        /// The $ prefix with doubled braces stores single literal braces, so this and the templates
        /// below hold placeholders such as {categoryIdValue}; the lambda parameter names passed to
        /// FormatWith mirror these placeholder names.
        /// </summary>
        readonly string FILTER_CATEGORIES = $"/api/categories/{{categoryIdValue}}";

        readonly string CREATE_ADVERTISEMENT = $"/api/myAdvertisements";

        readonly string UPDATE_ADVERTISEMENT = $"/api/myAdvertisements/{{advertisementIdValue}}";

        readonly string CREATE_CSRF_TOKEN = $"/api/csrf/new";

        readonly string UPDATE_CSRF_TOKEN = $"/api/csrf/refresh";

        readonly string GET_ADVERTISEMENT = $"/api/advertisements/{{advertisementIdValue}}";

        readonly string REQUEST_SELECTED = $"/api/books/new";

        readonly string REMOVE_REQUEST = $"/api/books/{{id}}";

        readonly string ADVERTISEMENT_IMAGE = $"/res/images/categories/{{categoryIdValue}}/ads/{{advertisementIdValue}}/{{imageIdValue}}";


        public Task<List<Category>> GetAllCategoriesAsync(ServiceConfiguration serviceConfiguration = null)
        {
            // With no configuration given, caching is turned on for the category list. A
            // caller-supplied configuration replaces that default entirely, so it must set
            // UseCache itself to keep caching.
            return GetAsync<List<Category>>(CATEGORIES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
        }

        public Task<CategoryFields> GetCategoryFieldsAsync(string categoryId, bool loadingOverlay = false)
        {
            var endpoint = FILTER_CATEGORIES.FormatWith(categoryIdValue => categoryId);
            return GetAsync<CategoryFields>(endpoint, null, new ServiceConfiguration { LoadingOverlay = loadingOverlay });
        }

        public Task<Advertisement> CreateAdvertisement(AdvertisementForm form, ServiceConfiguration serviceConfiguration = null)
        {
            // A null Id means a new advertisement, which is POSTed to the collection path. Any
            // other Id, even an empty string, goes into the update path as a PUT, and the caller's
            // configuration reaches only the POST branch.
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
            // Tablon must be a dictionary with a csrfToken key whose value is a string or null, or
            // the indexer or cast throws. A null, empty or whitespace token requests a new one;
            // anything else is refreshed.
            if (string.IsNullOrWhiteSpace((string)service["csrfToken"]))
            {
                return GetAsync<object>(CREATE_CSRF_TOKEN, servicerConfigurarion);
            }
            return GetAsync<object>(UPDATE_CSRF_TOKEN, servicerConfigurarion);
        }

        public Task<Advertisement> GetAdvertisementAsync(string advertisementId, ServiceConfiguration serviceConfiguration = null)
        {
            var endpoint = GET_ADVERTISEMENT.FormatWith(advertisementIdValue => advertisementId);
            return GetAsync<Advertisement>(endpoint, null, serviceConfiguration ?? new ServiceConfiguration());
        }

        public Task<AdvertisementPage> GetRequestedAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null)
        {
            // The paging object supplies both the path template and the value for its pagingValue
            // placeholder.
            var endpoint = paging.GetRequestedPath().FormatWith(
            pagingValue => paging.GetEscapedString().ToStringEncoded()
            );
            return GetAsync<AdvertisementPage>(endpoint, serviceConfiguration);
        }

        public Task<List<AdvertisementRequest>> SendSelectedRequest(List<AdvertisementRequest> requestList, ServiceConfiguration serviceConfiguration = null)
        {
            return PostJsonAsync<List<AdvertisementRequest>>(REQUEST_SELECTED, requestList, null, serviceConfiguration);
        }

        public Task<object> RemoveRequest(string advertisementId)
        {
            var endpoint = REMOVE_REQUEST.FormatWith(
               id => advertisementId
               );
            return DeleteAsync<object>(endpoint);
        }

        public Task<byte[]> GetAdvertisementImage(string categoryId, string advertisementId, string imageId)
        {
            var endpoint = ADVERTISEMENT_IMAGE.FormatWith(
                categoryIdValue => categoryId,
                advertisementIdValue => advertisementId,
                imageIdValue => imageId
                );
            // The overlay is forced off for image downloads, and the result is raw bytes rather
            // than a parsed model.
            return GetImageAsync(endpoint, null, new ServiceConfiguration { LoadingOverlay = false });
        }


    }
}
