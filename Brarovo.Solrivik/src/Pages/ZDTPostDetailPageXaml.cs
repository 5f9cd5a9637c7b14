using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ZDTPostDetailViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ZDTPostDetailPageXaml : ModelBoundContentPage<ZDTPostDetailViewModel>
    {
        protected ZDTPostDetailPageXaml()
        {
        }
    }
}
