/*
 * Reads onboarding pages from the "contents" node and a single onboarding item from the "content"
 * node, with both retry modes off. The service replaces the stored headers with one site header
 * carrying the Inet value, unlike the InStories value used by the legal and menu services.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class OnboardingService : InStoriesBaseServiceQL, IOnboardingService
    {
        private readonly string ONBOARDING_NODE = "contents";
        private readonly string ONBOARDING_DETAIL_NODE = "content";

        public Task<OnBoardingPage> GetOnboardingPageAsync(
            OnBoardingRequest request,
            bool invalidateCache = false)
        {
            return PostAsync<OnBoardingPage>(request, ONBOARDING_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        public Task<OnBoarding> GetOnBoardingDetailAsync(string contentId, bool invalidateCache = false)
        {
            // The content id is wrapped in an OnBoardingDetailRequest before posting.
            return PostAsync<OnBoarding>(new OnBoardingDetailRequest(contentId), ONBOARDING_DETAIL_NODE, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false
            });
        }

        public IDictionary<string, string> GetHeaders()
        {
            // Makes the protected header override public, so callers get the single Inet site
            // header this class sends.
            return this.GetServiceHeaders();
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Uses InetValue where the other services in this group use InstoriesValue.
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue }
            };
        }
    }
}
