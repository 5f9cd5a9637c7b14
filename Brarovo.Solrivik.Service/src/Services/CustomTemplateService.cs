/*
 * Fetches one journal article as a CustomTemplate from the Liferay get-article endpoint, sending
 * the filter with the request, with caching on, invalidateCache passed through and no loading
 * overlay.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public class CustomTemplateService : BaseLiferayService, ICustomTemplateService
    {
        readonly string CUSTOM_TEMPLATE = "/inet-apimobile-web-portlet.brarovojournalarticles/get-article";

        public Task<CustomTemplate> GetCustomTemplateAsync(CustomTemplateFilter customTemplateFilter, bool invalidateCache = false)
        {
            return GetAsync<CustomTemplate>(CUSTOM_TEMPLATE, customTemplateFilter, new ServiceConfiguration() { InvalidateCache = invalidateCache, LoadingOverlay = false, UseCache = true });
        }
    }
}
