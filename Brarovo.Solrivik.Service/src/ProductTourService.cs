/*
 * Fetches product tour categories, FAQs, tour items and search results by posting typed requests
 * through the QL base service, which reads the answer from a named node of the response. Three of
 * the four calls read the contents node, and search reads the advanced-search node. Every call
 * sends a single site header whose value is fixed to the Inet value, through the GetServiceHeaders
 * override.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public class ProductTourService : BaseQLService, IProductTourService
    {
        private readonly string CONTENTS_NODE = "contents";
        private readonly string CONTENTS_ADVANCE_SEARCH_NODE = "contentsAdvancedSearch";
        public Task<ProductTourContentPage> GetCategoriesAsync(ProductTourCategoriesRequest request, bool invalidateCache = false)
        {
            // Categories and tour items turn the retry modal on and the retry toast off, while
            // FAQs turn both off.
            return PostAsync<ProductTourContentPage>(request, CONTENTS_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        public Task<ProductTourContentPage> GetFAQsAsync(ProductTourFAQsRequest request, bool invalidateCache = false)
        {
            return PostAsync<ProductTourContentPage>(request, CONTENTS_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false });
        }

        public Task<ProductTourContentPage> SearchContent(ProductTourSearchRequest request)
        {
            // Search passes a null configuration, unlike the other three calls.
            return PostAsync<ProductTourContentPage>(request, CONTENTS_ADVANCE_SEARCH_NODE, null);
        }

        public Task<ProductTourContentPage> GetTourItemsAsync(ProductTourToursRequest request)
        {
            return PostAsync<ProductTourContentPage>(request, CONTENTS_NODE, new ServiceConfiguration { RetryModal = true, RetryToast = false });
        }

        /// <summary>
        /// The site header here is fixed to the Inet value rather than read from a settable
        /// property.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>() { { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue } };
        }
    }
}
