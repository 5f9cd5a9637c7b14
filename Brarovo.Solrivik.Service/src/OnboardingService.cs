/*
 * Fetches onboarding content through PostAsync from the "contents" node, without retry toasts or
 * modals on failure. It always sends the default inet site header and adds the admin-scope header
 * when an enabled admin profile exists. GetHeaders exposes those same headers to other code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using static Brarovo.Solrivik.Comun.Utils.Facades;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
    public class OnboardingService : BaseQLService, IOnboardingService
    {
        readonly string ONBOARDING_NODE = "contents";

        public Task<OnBoardingPage> GetOnboardingPageAsync(OnboardingRequest request, bool invalidateCache = false)
        {
            return PostAsync<OnBoardingPage>(request, ONBOARDING_NODE, new ServiceConfiguration { RetryModal = false, RetryToast = false });
        }

        /// <summary>
        /// Public wrapper so callers outside the class hierarchy can get the same headers used for
        /// onboarding requests.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            return GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string> {{
                    SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue
                }};

            AdminProfile adminProfile = Get<IInetGecoUserService>().AdminProfile;

            if (adminProfile != null && adminProfile.IsEnabled)
            {
                dictionary.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return dictionary;
        }
    }
}
