using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Camera page bound to ISPublishTakePhotoViewModel.
    /// </summary>
    public class ISPublishTakePhotoPageXaml : ModelBoundContentPage<ISPublishTakePhotoViewModel>
    {
        public ISPublishTakePhotoPageXaml()
        {
        }
    }
}
