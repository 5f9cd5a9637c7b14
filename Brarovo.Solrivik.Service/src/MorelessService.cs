/*
 * Fetches the offer list from the same article-list endpoint the landing list uses, reads the
 * result as MorelessOfferSlr items, and keeps caching on with invalidation chosen by the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class MorelessService : BaseLiferayService, IMorelessService
    {
        readonly string OFFERS_LIST = "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-articles-list";

        public Task<IList<MorelessOfferSlr>> GetOffersListAsync(MorelessFilter filter, bool invalidateCache = false)
        {
            return GetAsync<IList<MorelessOfferSlr>>(
                OFFERS_LIST, filter,
                new ServiceConfiguration() { InvalidateCache = invalidateCache, UseCache = true});
        }
    }
}
