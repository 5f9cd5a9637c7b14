/*
 * Sends search requests to two Liferay endpoints. A free-text query puts the search text into the
 * URL, and a category query sends a filter object. The category query's cache and retry settings
 * depend on which results page is being asked for.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;

using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service
{
    public class SearchService : BaseLiferayService, ISearchService
    {
        /// <summary>
        /// The {searchTextValue} placeholder has the same name as the lambda parameter that
        /// GetSearchAsync passes to FormatWith, so the two must be kept in step.
        /// </summary>
        readonly string RESULTS = "/inet-apimobile-web-portlet.brarovobuscador/buscar-todos?texto={searchTextValue}";
        readonly string SEARCH_CATEGORY = "/inet-apimobile-web-portlet.brarovobuscador/buscar-categoria";


        public Task<SearchResult> GetSearchAsync(string searchText)
        {
            return GetAsync<SearchResult>(RESULTS.FormatWith(searchTextValue => searchText));
        }

        public Task<T> GetSearchDataAsync<T>(SearchFilter searchFilter, bool invalidateCache, CancellationToken? cancellationToken = null) where T : SearchData
        {
            // A null filter makes no request and returns a completed task holding default(T),
            // which is null because T is a SearchData class.
            if (searchFilter == null)
            {
                return Task.FromResult<T>(default(T));
            }

            // Page 1 asks for a retry modal and later pages ask for a toast: CurrentPage 1 gives
            // RetryModal true and RetryToast false, while CurrentPage 3 gives the reverse.
            var isFirstPage = searchFilter.CurrentPage == 1;
            var serviceConfiguration = new ServiceConfiguration()
            {
                InvalidateCache = invalidateCache,
                UseCache = true,
                RetryModal = isFirstPage,
                RetryToast = !isFirstPage
            };

            // A token replaces the configuration's default only when one is supplied.
            if (cancellationToken != null)
                serviceConfiguration.CancellationToken = cancellationToken.Value;

            return GetAsync<T>(SEARCH_CATEGORY, searchFilter, serviceConfiguration);
        }
    }
}
