/*
 * Fetches a list of landings from the article-list endpoint, choosing the retry style by whether
 * the filter asks for the first page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class LandingService : BaseLiferayService, ILandingService
    {
        readonly string LIST_LANDINGS = "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-articles-list";

        public Task<IList<Landing>> GetListLandingAsync(LandingFilter filter, bool invalidateCache = false)
        {
            // A null filter or Start 0 counts as the first page and gets RetryModal; any later
            // offset, such as Start 20, gets RetryToast instead.
            bool pOne = true;
            if (filter != null)
            {
                pOne = filter.Start == 0;
            }

            return GetAsync<IList<Landing>>(
                LIST_LANDINGS, filter,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true, RetryModal = pOne, RetryToast = !pOne });
        }
    }
}
