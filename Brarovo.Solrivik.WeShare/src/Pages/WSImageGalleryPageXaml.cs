using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    /// <summary>
    /// Fixes the view model type to TBAdvertisementImageGalleryViewModel for pages deriving from this class.
    /// </summary>
    public class WSImageGalleryPageXaml : ModelBoundContentPage<TBAdvertisementImageGalleryViewModel> { }
}
