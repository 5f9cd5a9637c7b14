/*
 * Loads home page cards by posting the request under the contents node, attaching a site header
 * and, for an enabled admin profile, an admin scope header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// HomeService implementing base-abstract service
    /// </summary>
    public class HomeService : BaseQLService, IHomeService
    {
        readonly string HOME_CARDS_NODE = "contents";

        public Task<HomeCardsPage> GetHomePageAsync(HomeCardsRequest request, ServiceConfiguration serviceConfiguration) => PostAsync<HomeCardsPage>(request, HOME_CARDS_NODE, serviceConfiguration);

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                {
                    Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.InetValue
                }
            };

            // The profile is looked up each time headers are built, so the admin header follows
            // the current profile; the property pattern below treats a null profile as not
            // enabled.
            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile is { IsEnabled: true })
            {
                headers.Add(Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
