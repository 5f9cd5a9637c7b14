/*
 * Contract for onboarding content: a page of entries for a request, and one entry's detail.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using System.Threading.Tasks;

    public interface IOnboardingService
    {
        Task<OnBoardingPage> GetOnboardingPageAsync(OnBoardingRequest request, bool invalidateCache = false);

        /// <summary>
        /// Detail is looked up by a bare content id string rather than a request object. Both calls
        /// default invalidateCache to false.
        /// </summary>
        Task<OnBoarding> GetOnBoardingDetailAsync(string contentId, bool invalidateCache = false);
    }
}
