/*
 * Async contract that returns one page of search results for a request, with an invalidateCache
 * flag defaulting to false.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCSearchService
    {
        Task<BCSearchContentPageItem> GetSearchResultsAsync(BCSearchRequest request, bool invalidateCache = false);
    }
}
