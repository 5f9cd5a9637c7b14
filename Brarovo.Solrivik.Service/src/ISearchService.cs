using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service to manage search
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Gets the search asynchronous.
        /// </summary>
        /// <param name="searchText">The search text.</param>
        /// <returns>The search result.</returns>
        Task<SearchResult> GetSearchAsync(string searchText);

        /// <summary>
        /// Gets cancellable search paginated result
        /// </summary>
        /// <typeparam name="T">Derivated model type</typeparam>
        /// <param name="searchFilter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <param name="cancellationToken">Task cancellation token, optional</param>
        /// <returns>The search result.</returns>
        Task<T> GetSearchDataAsync<T>(SearchFilter searchFilter, bool invalidateCache, CancellationToken? cancellationToken = null) where T : SearchData;
    }
}
