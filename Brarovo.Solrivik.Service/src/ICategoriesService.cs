/*
 * Asynchronous contract returning category and subcategory facets for a request, site id and
 * section category id, and a single home Category for a site.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface ICategoriesService
    {
        Task<CategoryFacet> GetCategories(CategoriesAdvanceRequest request, string siteId, string sectionCategoryId);
        Task<CategoryFacet> GetSubCategories(CategoriesAdvanceRequest request, string siteId, string sectionCategoryId);
        Task<Category> GetHomeCategory(CategoryRequest request, string siteId);
    }
}
