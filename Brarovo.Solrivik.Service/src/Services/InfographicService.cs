/*
 * Fetches one Infographic from the same get-article endpoint that CustomTemplateService uses. Only
 * the filter and result types differ; the configuration (cache on, invalidation set by the caller,
 * no loading overlay) is identical.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public class InfographicService : BaseLiferayService, IInfographicService
    {
        readonly string CUSTOM_TEMPLATE = "/inet-apimobile-web-portlet.brarovojournalarticles/get-article";

        public Task<Infographic> GetInfographicAsync(InfographicFilter infographicFilter, bool invalidateCache = false)
        {
            return GetAsync<Infographic>(CUSTOM_TEMPLATE, infographicFilter, new ServiceConfiguration() { InvalidateCache = invalidateCache, LoadingOverlay = false, UseCache = true });
        }
    }
}
