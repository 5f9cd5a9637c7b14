/*
 * Loads logistics cards and menu items, both posted under the contents node with the caller's
 * configuration; the two differ only in request and response types.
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
    /// LogisticaService implementing base-abstract service
    /// </summary>
    public class LogisticaService : BaseQLService, ILogisticaService
    {
        readonly string CONTENTS_NODE = "contents";

        public Task<HomeCardsPage> GetLogisticaCardsAsync(HomeCardsRequest request, ServiceConfiguration
            serviceConfiguration) =>
            PostAsync<HomeCardsPage>(request, CONTENTS_NODE, serviceConfiguration);

        public Task<LogisticaMenuPage> GetLogisticaMenuItemsAsync(LogisticaMenuRequest request, ServiceConfiguration
            serviceConfiguration) =>
            PostAsync<LogisticaMenuPage>(request, CONTENTS_NODE, serviceConfiguration);
        
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site header carries the logistics value here rather than the Inet value used by
            // the home service. The admin scope header is added only when the current admin
            // profile is non-null and enabled.
            var headers = new Dictionary<string, string>
            {
                {
                   Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.LogisticaValue
                }
            };

            var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile is { IsEnabled: true })
            {
                headers.Add(Comun.Utils.SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
