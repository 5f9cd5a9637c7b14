/*
 * Reads category data and builds image addresses for categories, their fields and subcategories.
 * The image methods only fill a path template and turn it into a full URL with PrepareUrl, sending
 * nothing. The other methods issue GET requests through the base service. GetCategoryDetail
 * reaches a category by requesting a new-advertisement template and keeping its Category.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Runtime.CompilerServices;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class CategoryService : WeShareBaseService, ICategoryService
    {
        readonly string CATEGORIES = $"/api/categories/enabledAndGroups";

        readonly string CATEGORY_IMAGE = $"/res/images/categories/{{categoryIdValue}}/{{imageIdValue}}";

        readonly string FIELD_IMAGE = $"/res/images/categories/{{categoryIdValue}}/fields/{{imageIdValue}}";

        /// <summary>
        /// Unlike the other templates, this one carries the id in a query string rather than a path
        /// segment.
        /// </summary>
        readonly string CATEGORY_DETAIL = $"/api/myAdvertisements/new?categoryId={{categoryIdValue}}";

        readonly string FILTER = $"/api/categories/{{categoryIdValue}}";

        readonly string SUBCATEGORY_IMAGE = $"/res/images/categories/{{categoryIdValue}}/subcategory/{{imageIdValue}}";

        public Task<List<Category>> GetAllCategoriesAsync(ServiceConfiguration serviceConfiguration = null)
        {
            return GetAsync<List<Category>>(CATEGORIES, null, serviceConfiguration ?? new ServiceConfiguration { UseCache = true });
        }

        public string GetCategoryImageURL(string categoryId, string imageId)
        {
            var endpoint = CATEGORY_IMAGE.FormatWith(categoryIdValue => categoryId,
                imageIdValue => imageId);
            return PrepareUrl(endpoint);
        }

        public string GetFieldImageURL(string categoryId, string imageId)
        {
            var endpoint = FIELD_IMAGE.FormatWith(categoryIdValue => categoryId,
                imageIdValue => imageId);
            return PrepareUrl(endpoint);
        }


        public Task<CategoryFields> GetCategoryFieldsAsync(string categoryId, bool loadingOverlay = false)
        {
            var endpoint = FILTER.FormatWith(categoryIdValue => categoryId);
            return GetAsync<CategoryFields>(endpoint, null, new ServiceConfiguration { LoadingOverlay = loadingOverlay });
        }

        public async Task<Category> GetCategoryDetail(string categoryId)
        {
            var endpoint = CATEGORY_DETAIL.FormatWith(categoryIdValue => categoryId);
            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context. Only the returned Category is kept, and a null response throws when it is
            // read.
            var response = await GetAsync<Advertisement>(endpoint).ConfigureAwait(false);
            return response.Category;
        }

        public string GetSubcategoryImageURL(string categoryId, string imageId)
        {
            var endpoint = SUBCATEGORY_IMAGE.FormatWith(categoryIdValue => categoryId,
imageIdValue => imageId);
            return PrepareUrl(endpoint);
        }
    }
}
