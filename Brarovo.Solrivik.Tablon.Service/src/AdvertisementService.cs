using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Service
{
	/// <summary>
	/// Advertisement service.
	/// </summary>
	public class AdvertisementService : TablonBaseService, IAdvertisementService
	{
		/// <summary>
		/// Each {name} placeholder is filled by FormatWith from a lambda whose parameter name
		/// matches it, so renaming a placeholder or a lambda parameter breaks the URL.
		/// </summary>
		private readonly string CATEGORIES = "/api/categories/enabledAndGroups";
		private readonly string ADVERTISEMENT_TYPES = "/api/enums/advertisements/types";
		private readonly string FAVORITE = "/api/advertisements/{advertisementIdValue}/favorite";
		private readonly string UNFAVORITE = "/api/advertisements/{advertisementIdValue}/unfavorite";
		private readonly string DONEDEAL = "/api/myAdvertisements/{advertisementIdValue}/doneDeal";
		private readonly string UNDONEDEAL = "/api/myAdvertisements/{advertisementIdValue}/undoneDeal";
		private readonly string REMOVE_ADVERTISEMENT = "/api/myAdvertisements/{advertisementIdValue}";
		private readonly string ADVERTISEMENT_IMAGE = "/res/images/categories/{categoryIdValue}/ads/{advertisementIdValue}/{imageIdValue}";
		private readonly string CONTACT = "/api/advertisements/{advertisementIdValue}/contact";
		private readonly string SHARED = "/api/advertisements/{advertisementIdValue}/share";
		private readonly string REPORT = "/api/advertisements/{advertisementIdValue}/report";
		private readonly string CATEGORY_IMAGE = "/res/images/categories/{categoryIdValue}/{imageIdValue}";
		/// <summary>
		/// Query string built by placeholder substitution only; the three values are inserted
		/// without escaping.
		/// </summary>
		private readonly string RANGEPRICE = "/api/advertisements/price-range?category={categoryValue}&country={countryValue}&favorites={favoritesValue}";

		private readonly string GET_ADVERTISEMENT = "/api/advertisements/{advertisementIdValue}";
		private readonly string FIELD_IMAGE = "/res/images/categories/{categoryIdValue}/fields/{imageIdValue}";
		private readonly string CATEGORY_DETAIL = "/api/myAdvertisements/new?categoryId={categoryIdValue}";
		private readonly string FILTER = "/api/categories/{categoryIdValue}";
        private readonly string SAVE_ADVERTISEMENT = "/api/myAdvertisements";
        private readonly string UPDATE_ADVERTISEMENT = "/api/myAdvertisements/{advertisementIdValue}";

		/// <summary>
		/// Form keys sent to the backend for contact, share and report.
		/// </summary>
		private readonly string COMMENT = "comment";
		private readonly string LANGUAGE = "language";
		private readonly string EMAIL = "email";

		/// <summary>
		/// Gets all the categories.
		/// </summary>
		/// <returns>The categories.</returns>
		/// <param name="serviceConfiguration">Service configuration.</param>
		public Task<List<Category>> GetAllCategoriesAsync(ServiceConfiguration serviceConfiguration = null)
		{
			// With no configuration given, categories are read through the cache; a caller passing
			// its own configuration decides caching itself.
			return GetAsync<List<Category>>(CATEGORIES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
		}

		/// <summary>
		/// Gets the advertisement types.
		/// </summary>
		/// <returns>The advertisement types.</returns>
		/// <param name="serviceConfiguration">Service configuration.</param>
		public Task<List<string>> GetAdvertisementTypesAsync(ServiceConfiguration serviceConfiguration = null)
		{
			return GetAsync<List<string>>(ADVERTISEMENT_TYPES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
		}

		/// <summary>
		/// Gets the advertisements.
		/// </summary>
		/// <returns>The advertisements.</returns>
		/// <param name="paging">Paging.</param>
		/// <param name="serviceConfiguration">Service configuration.</param>
		public Task<AdvertisementPage> GetAdvertisementsAsync(AdvertisementsPaging paging, ServiceConfiguration serviceConfiguration = null)
		{
			// The paging object supplies both the path pattern and the encoded query that fills
			// its pagingValue placeholder.
			var url = paging.GetPath().FormatWith(pagingValue => paging.GetEscapedString().ToStringEncoded());
			return GetAsync<AdvertisementPage>(url, serviceConfiguration);
		}

		/// <summary>
		/// Sets the favorite.
		/// </summary>
		/// <returns>The favorite.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		public Task<object> SetFavorite(string advertisementId)
		{
			// Favouriting is a GET on an action path; the result body is read as an untyped
			// object.
			var url = FAVORITE.FormatWith(advertisementIdValue => advertisementId);
			return GetAsync<object>(url);
		}

		/// <summary>
		/// Sets the unfavorite.
		/// </summary>
		/// <returns>The unfavorite.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		public Task<object> SetUnfavorite(string advertisementId)
		{
			var url = UNFAVORITE.FormatWith(advertisementIdValue => advertisementId);
			return GetAsync<object>(url);
		}

		/// <summary>
		/// Sets the done deal.
		/// </summary>
		/// <returns>The done deal.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		public Task<object> SetDoneDeal(string advertisementId)
		{
			// Done-deal flags live under myAdvertisements, so they apply to the caller's own ads.
			var url = DONEDEAL.FormatWith(advertisementIdValue => advertisementId);
			return GetAsync<object>(url);
		}

		/// <summary>
		/// Sets the un done deal.
		/// </summary>
		/// <returns>The un done deal.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		public Task<object> SetUnDoneDeal(string advertisementId)
		{
			var url = UNDONEDEAL.FormatWith(advertisementIdValue => advertisementId);
			return GetAsync<object>(url);
		}

		/// <summary>
		/// Removes the advertisement.
		/// </summary>
		/// <returns>The advertisement.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		public Task<object> RemoveAdvertisement(string advertisementId)
		{
			var url = REMOVE_ADVERTISEMENT.FormatWith(advertisementIdValue => advertisementId);
			// DELETE with no parameters.
			return DeleteAsync<object>(url, null);
		}

		/// <summary>
		/// Gets the advertisement image URL.
		/// </summary>
		/// <returns>The advertisement image URL.</returns>
		/// <param name="categoryId">Category identifier.</param>
		/// <param name="advertisementId">Advertisement identifier.</param>
		/// <param name="imageId">Image identifier.</param>
		public string GetAdvertisementImageURL(string categoryId, string advertisementId, string imageId)
		{
			var uri = ADVERTISEMENT_IMAGE.FormatWith(categoryIdValue => categoryId, advertisementIdValue => advertisementId, imageIdValue => imageId);
			// Only builds the absolute URL against the Tablon base; nothing is fetched.
			return PrepareUrl(uri);
		}

		/// <summary>
		/// Gets the category image URL.
		/// </summary>
		/// <returns>The category image URL.</returns>
		/// <param name="categoryId">Category identifier.</param>
		/// <param name="imageId">Image identifier.</param>
		public string GetCategoryImageURL(string categoryId, string imageId)
		{
			var uri = CATEGORY_IMAGE.FormatWith(categoryIdValue => categoryId, imageIdValue => imageId);
			return PrepareUrl(uri);
		}

		/// <summary>
		/// Gets the field image URL.
		/// </summary>
		/// <returns>The field image URL.</returns>
		/// <param name="categoryId">Category identifier.</param>
		/// <param name="imageId">Image identifier.</param>
		public string GetFieldImageURL(string categoryId, string imageId)
		{
			var uri = FIELD_IMAGE.FormatWith(categoryIdValue => categoryId, imageIdValue => imageId);
			return PrepareUrl(uri);
		}

		/// <summary>
		/// Gets the category fields.
		/// </summary>
		/// <returns>The category fields.</returns>
		/// <param name="categoryId">Category identifier.</param>
		public Task<CategoryFields> GetCategoryFieldsAsync(string categoryId, bool loadingOverlay = false)
		{
			var url = FILTER.FormatWith(categoryIdValue => categoryId);
			// No cache here, and the loading overlay is off unless asked for.
			return GetAsync<CategoryFields>(url, null, new ServiceConfiguration { LoadingOverlay = loadingOverlay });
		}

		/// <summary>
		/// Gets the range price async.
		/// </summary>
		/// <returns>The range price async.</returns>
		/// <param name="countryId">Country identifier.</param>
		/// <param name="categoryId">Category identifier.</param>
		/// <param name="isFavorites">Is favorites.</param>
		/// <param name="loadingOverlay">Loading overlay.</param>
		public Task<RangePrice> GetRangePriceAsync(string countryId, string categoryId, bool isFavorites, bool loadingOverlay = false)
		{
			// The bool is formatted into the query string as written by FormatWith.
			var url = RANGEPRICE.FormatWith(categoryValue => categoryId, countryValue => countryId, favoritesValue => isFavorites);
			return GetAsync<RangePrice>(url, null, new ServiceConfiguration { LoadingOverlay = loadingOverlay });
		}

		/// <summary>
		/// Sends the contact.
		/// </summary>
		/// <returns>The contact.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		/// <param name="content">Content.</param>
		public Task<object> SendContact(string advertisementId, Contact content)
		{
			var url = CONTACT.FormatWith(advertisementIdValue => advertisementId);
			var parameters = new Dictionary<string, string>
			{
				{ COMMENT, content.Comment },
				{ LANGUAGE, content.Language }
			};
			// Backend errors are not handled by the shared handler, so the caller sees them
			// directly.
			return PostAsync<object>(url, parameters, new ServiceConfiguration { AvoidBackendExceptionHandling = true });
		}

		/// <summary>
		/// Sends the shared.
		/// </summary>
		/// <returns>The shared.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		/// <param name="content">Content.</param>
		public Task<object> SendShared(string advertisementId, Shared content)
		{
			var url = SHARED.FormatWith(advertisementIdValue => advertisementId);
			var parameters = new Dictionary<string, string>
			{
				{ EMAIL, content.Email },
				{ COMMENT, content.Comment },
				{ LANGUAGE, content.Language }
			};
			// Same parameters as contact plus the email, but sent with GET, so they end up in the
			// query string.
			return GetAsync<object>(url, parameters, new ServiceConfiguration { AvoidBackendExceptionHandling = true });
		}

		/// <summary>
		/// Sends the report.
		/// </summary>
		/// <returns>The report.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		/// <param name="content">Content.</param>
		public Task<object> SendReport(string advertisementId, Contact content)
		{
			var url = REPORT.FormatWith(advertisementIdValue => advertisementId);
			var parameters = new Dictionary<string, string>
			{
				{ COMMENT, content.Comment },
				{ LANGUAGE, content.Language }
			};
			return PostAsync<object>(url, parameters, new ServiceConfiguration { AvoidBackendExceptionHandling = true });
		}

		/// <summary>
		/// Gets the advertisement async.
		/// </summary>
		/// <returns>The advertisement async.</returns>
		/// <param name="advertisementId">Advertisement identifier.</param>
		public Task<Advertisement> GetAdvertisementAsync(string advertisementId, ServiceConfiguration serviceConfiguration = null)
		{
			var url = GET_ADVERTISEMENT.FormatWith(advertisementIdValue => advertisementId);
			// An empty configuration means no cache and default overlay behaviour.
			return GetAsync<Advertisement>(url, null, serviceConfiguration ?? new ServiceConfiguration { });
		}

		/// <summary>
		/// Gets the category detail.
		/// </summary>
		/// <returns>The category detail.</returns>
		/// <param name="categoryId">Category identifier.</param>
		public async Task<Category> GetCategoryDetail(string categoryId)
		{
			var url = CATEGORY_DETAIL.FormatWith(categoryIdValue => categoryId);
            // The new-ad endpoint returns an Advertisement shell; only its Category is kept. A
            // null response throws NullReferenceException here.
            return (await GetAsync<Advertisement>(url).ConfigureAwait(false)).Category;
		}

        /// <summary>
        /// Saves the advertisement.
        /// </summary>
        /// <returns>The advertisement.</returns>
        /// <param name="advertisement">Advertisement.</param>
	    public Task<Advertisement> SaveAdvertisement(AdvertisementForm advertisement)
	    {
            // A null Id means the ad has never been stored: create it with POST, otherwise update
            // it with PUT on its own path.
            if (advertisement.Id == null)
            {
                return PostJsonAsync<Advertisement>(SAVE_ADVERTISEMENT, advertisement);
            }
            else
            {
                var url = UPDATE_ADVERTISEMENT.FormatWith(advertisementIdValue => advertisement.Id);
	            return PutJsonAsync<Advertisement>(url, advertisement);
            }
	    }

		/// <summary>
		/// Gets the image from server.
		/// </summary>
		/// <param name="categoryId">Category identifier.</param>
		/// <param name="advertisementId">Advertisement identifier.</param>
		/// <param name="imageId">Image identifier.</param>
	    public Task<byte[]> GetAdvertisementImage(string categoryId, string advertisementId, string imageId)
		{
			var uri = ADVERTISEMENT_IMAGE.FormatWith(categoryIdValue => categoryId, advertisementIdValue => advertisementId, imageIdValue => imageId);
			// Image downloads never show the loading overlay.
			return GetImageAsync(uri, null, new ServiceConfiguration { LoadingOverlay = false });
        }
    }
}
