/*
 * Fetches structure counts over GraphQL and adds this service's own headers to each call.
 * GetStructureCounts passes an empty node string and a default ServiceConfiguration.
 * GetServiceHeaders always adds the site name header, and adds the admin scope header only when
 * the admin profile is enabled.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using ServiceConfiguration = Brarovo.Solrivik.Comun.Services.ServiceConfiguration;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCHomeService : BCBaseServiceQL, IBCHomeService
    {
        public System.Threading.Tasks.Task<Brarovo.Solrivik.BoostTheChange.Service.Model.BCStructureCountContent> GetStructureCounts(Brarovo.Solrivik.BoostTheChange.Service.Request.BCStructureCountRequest request)
        {
           return PostAsync<BCStructureCountContent>(request, string.Empty, new ServiceConfiguration());
        }

        protected override global::System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            Dictionary<string, string> headers= new Dictionary<string, string>
            {   
                {
                    SiteHeadersGlobals.Name,
                    SiteHeadersGlobals.BoostTheChangeValue
                }
            };
            // The profile is resolved from the facade on each GetServiceHeaders call, so enabling
            // or disabling it changes the headers built afterwards.
            var profile= Facades.Get<IInetGecoUserService>().AdminProfile;
            if (profile!=null && profile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope,"true");
            }
            return headers;
        }
    }
}
