using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service.Services.Search
{
    /// <summary>
    /// Public API to access the service which manage Search module.
    /// </summary>
    public interface ISearchServiceInetGeco
    {
        #region Methods
        /// <summary>
        /// Gets the Search Results.
        /// </summary>
        /// <param name="searchText">Text to find.</param>
        /// <returns>A Task<SearchResult></returns>
        Task<SearchResult> GetSearchAsync(string searchText);

        /// <summary>
        /// Gets the data for searching in the specific searchRequest.
        /// </summary>
        /// <param name="baseSearchRequest">Request with the parameters to search.</param>
        /// <param name="invalidateCache">Invalidate cache for content.</param>
        /// <returns>A T</returns>
        Task<T> GetSearchDataAsync<T>(BaseSearchRequest baseSearchRequest, bool invalidateCache);

        #endregion
    }
}
