/*
 * Fetches the onboarding page for a request. The cache flag is optional, and default(bool) makes
 * it false.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IOnboardingService
    {
        Task<OnBoardingPage> GetOnboardingPageAsync(OnboardingRequest request, bool invalidateCache = default(bool));
    }
}
