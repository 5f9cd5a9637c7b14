using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to HybridWebViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class HybridWebPageXaml : ModelBoundContentPage<HybridWebViewModel>
    {
        protected HybridWebPageXaml()
        {
        }
    }
}
