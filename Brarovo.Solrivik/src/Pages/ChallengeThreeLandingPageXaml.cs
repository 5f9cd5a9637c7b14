using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ChallengeThreeLandingViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ChallengeThreeLandingPageXaml : ModelBoundContentPage<ChallengeThreeLandingViewModel>
    {
        protected ChallengeThreeLandingPageXaml()
        {
        }
    }
}
