/*
 * Async contract that loads the onboarding page for a request, with an invalidateCache flag
 * defaulting to false.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service
{
    public interface IBCOnboardingService
    {
        Task<BCOnBoardingPage> GetOnboardingPageAsync(BCOnboardingRequest request, bool invalidateCache = false);
    }
}
