/*
 * Fetches landing page data by sending the filter to a fixed landing endpoint through the
 * inherited GetAsync, with caching on and invalidation left to the caller.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class InLandingService : BaseLiferayService, IInLandingService
    {
        readonly string LIST_INLANDINGS = "/inet-apimobile-web-portlet.brarovojournalarticles/get-landing";

        public Task<InLandingPageData> GetListLandingAsync(InLandingFilter filter, bool invalidateCache = false)
        {
            return GetAsync<InLandingPageData>(
                LIST_INLANDINGS, filter,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true });
        }
    }
}
