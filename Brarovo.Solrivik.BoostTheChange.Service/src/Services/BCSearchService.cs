/*
 * Runs advanced content searches over GraphQL by reading the contentsAdvancedSearch node. It does
 * not override GetServiceHeaders, so the headers come from BCBaseServiceQL.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCSearchService : BCBaseServiceQL, IBCSearchService
    {
        readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";

        /// <summary>
        /// GetSearchResultsAsync
        /// lista resultados de una búsqueda de advance search
        /// </summary>
        public Task<BCSearchContentPageItem> GetSearchResultsAsync(BCSearchRequest request, bool invalidateCache = false)
        {
            // A failure offers a retry toast rather than a retry modal, and AvoidPopupException is
            // left at its default.
            return PostAsync<BCSearchContentPageItem>(request, CONTENTS_ADVANCE_SEARCH_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = true,
            });
        }
    }
}
