using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ZCHVideoViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ZCHVideoPageXaml : ModelBoundContentPage<ZCHVideoViewModel>
    {
        protected ZCHVideoPageXaml()
        {
        }
    }
}
