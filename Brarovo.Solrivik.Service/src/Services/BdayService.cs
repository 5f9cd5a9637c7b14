/*
 * Fetches the Bday content page and attaches this site's headers to the request.
 * GetBdayContentAsync posts the request through the base class and reads the "contents" node of
 * the result. GetServiceHeaders overrides the base class's header method: it always adds the site
 * name header, and adds the admin scope header only when the current user's admin profile exists
 * and is enabled.
 */
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Services
{
    public class BdayService : BaseQLService, IBdayService
    {
        private readonly string CONTENTS_NODE = "contents";

        public Task<BdayContentPage> GetBdayContentAsync(BdayRequest request)
        {
            // The result is read from the "contents" node, which holds a page of items rather than
            // a single content entry.
            return PostAsync<BdayContentPage>(request, CONTENTS_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = true
            });
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetWebValue }
            };

            var adminProfile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled) 
                headers.Add(SiteHeadersGlobals.AdminScope, "true");

            return headers;
        }
    }
}
