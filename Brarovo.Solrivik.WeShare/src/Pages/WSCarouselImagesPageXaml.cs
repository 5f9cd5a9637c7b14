/*
 * Binds pages of this type to WSCarouselImagesViewModel.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSCarouselImagesPageXaml : ModelBoundContentPage<WSCarouselImagesViewModel> { }
}
