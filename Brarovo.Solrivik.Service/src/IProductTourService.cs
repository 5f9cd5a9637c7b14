/*
 * Reads product tour categories, FAQs, search results and tour items, each as a
 * ProductTourContentPage. Only the categories and FAQs reads take a cache flag, and it defaults to
 * false.
 */
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IProductTourService
    {
        Task<ProductTourContentPage> GetCategoriesAsync(ProductTourCategoriesRequest request, bool invalidateCache = false);

        Task<ProductTourContentPage> GetFAQsAsync(ProductTourFAQsRequest request, bool invalidateCache = false);

        Task<ProductTourContentPage> SearchContent(ProductTourSearchRequest request);

        Task<ProductTourContentPage> GetTourItemsAsync(ProductTourToursRequest request);
    }
}
