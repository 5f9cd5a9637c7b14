using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ZCHCommentsViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ZCHCommentsPageXaml : ModelBoundContentPage<ZCHCommentsViewModel>
    {
        protected ZCHCommentsPageXaml()
        {
        }
    }
}
