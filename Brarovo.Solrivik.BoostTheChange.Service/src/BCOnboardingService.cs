  /*
   * Fetches the onboarding page through the GraphQL base service, reading the contents node with
   * retry modals and toasts turned off.
   */
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.BoostTheChange.Service.Request;
  using Brarovo.Solrivik.Comun.Services;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service
  {
  	public class BCOnboardingService : BCBaseServiceQL, IBCOnboardingService
  	{
          private readonly string ONBOARDING_NODE = "contents";
  
          public Task<BCOnBoardingPage> GetOnboardingPageAsync(BCOnboardingRequest request, bool invalidateCache = false)
          {
              return PostAsync<BCOnBoardingPage>(request, ONBOARDING_NODE, new ServiceConfiguration {RetryModal = false, RetryToast = false});
          }
  
          public IDictionary<string, string> GetHeaders()
          {
              return GetServiceHeaders();
          }
  
          /// <summary>
          /// Replaces the base headers with the site header alone, so the admin scope header is
          /// never sent. GetHeaders returns this same set to callers.
          /// </summary>
          protected override IDictionary<string, string> GetServiceHeaders()
          {
              return new Dictionary<string, string>
              {
                  {Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.BoostTheChangeValue}
              };
          }
  	}
  }
