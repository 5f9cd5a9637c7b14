using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    /// <summary>
    /// Category lookups; image members return URLs rather than bytes, so loading the image is left
    /// to the caller.
    /// </summary>
    public interface ICategoryService
    {
        /// <summary>
        /// Get all categories
        /// </summary>
        Task<List<Category>> GetAllCategoriesAsync(ServiceConfiguration serviceConfiguration = null);

        /// <summary>
        /// Get Category Image
        /// </summary>
        string GetCategoryImageURL(string categoryId, string imageId);

        /// <summary>
        /// Get Field Image
        /// </summary>
        string GetFieldImageURL(string categoryId, string imageId);

        /// <summary>
        /// Get category fields
        /// </summary>
        Task<CategoryFields> GetCategoryFieldsAsync(string categoryId, bool loadingOverlay = false);

        /// <summary>
        /// Get Category Detail
        /// </summary>
        Task<Category> GetCategoryDetail(string categoryId);

        /// <summary>
        /// Get Subcategory Image
        /// </summary>
        string GetSubcategoryImageURL(string categoryId, string imageId);
    }
}
