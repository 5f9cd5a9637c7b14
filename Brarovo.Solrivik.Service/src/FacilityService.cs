/*
 * Fetches one facility's details by sending the filter to a fixed article endpoint through the
 * inherited GetAsync, with caching turned on and the caller choosing whether the cached copy is
 * invalidated.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class FacilityService : BaseLiferayService, IFacilityService
    {
        readonly string FACILITY_DETAIL = "/inet-apimobile-web-portlet.brarovojournalarticles/get-article";

        public Task<Facility> GetFacilityDetailAsync(FacilityDetailFilter filter, bool invalidateCache = false)
        {
            return GetAsync<Facility>(
                FACILITY_DETAIL, filter,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true });
        }
    }
}
