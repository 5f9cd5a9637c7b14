/*
 * Fetches home cards from the GraphQL "contents" node, using a ServiceConfiguration chosen by the
 * caller instead of one fixed here.
 */
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    public class FacilitiesService : BaseQLService, IFacilitiesService
    {
        private readonly string FACILITIES_CARDS_NODE = "contents";

        public Task<HomeCardsPage> GetFacilitiesCardsAsync(HomeCardsRequest request, ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<HomeCardsPage>(request, FACILITIES_CARDS_NODE, serviceConfiguration);
        }

        /// <summary>
        /// Uses the same header scheme as EuSouService but with the Inet site value. Admin scope is
        /// added only when the admin profile exists and is enabled, and it is re-read on each
        /// request.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var result = new Dictionary<string, string>{
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue } };

            var geco = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (geco is object && geco.IsEnabled)
            {
                result.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return result;
        }
    }
}
