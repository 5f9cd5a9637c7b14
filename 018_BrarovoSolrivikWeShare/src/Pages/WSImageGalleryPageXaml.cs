using Brarovo.Solrivik.Comun.Bindings.BindableObject;
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    /// <summary>
    /// Fixes the view model type to WSImageGalleryViewModel for pages deriving from this class.
    /// </summary>
    public class WSImageGalleryPageXaml : ModelBoundContentPage<WSImageGalleryViewModel> { }
}
