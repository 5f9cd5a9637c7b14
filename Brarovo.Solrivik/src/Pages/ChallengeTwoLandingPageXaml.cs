using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ChallengeTwoLandingViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ChallengeTwoLandingPageXaml : ModelBoundContentPage<ChallengeTwoLandingViewModel>
    {
        protected ChallengeTwoLandingPageXaml()
        {
        }
    }
}
