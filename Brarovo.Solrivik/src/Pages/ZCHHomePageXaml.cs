using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ZCHHomeViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ZCHHomePageXaml : ModelBoundContentPage<ZCHHomeViewModel>
    {
        protected ZCHHomePageXaml()
        {
        }
    }
}
