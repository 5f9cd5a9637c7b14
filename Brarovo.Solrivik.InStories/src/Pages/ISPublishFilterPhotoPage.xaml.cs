/*
 * Declares a page type tied to ISPublishFilterPhotoViewModel through its generic base class.
 */
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages {
    public class ISPublishFilterPhotoPageXaml : ModelBoundContentPage<ISPublishFilterPhotoViewModel> {
        /// <summary>
        /// Empty, so only the base constructor runs.
        /// </summary>
        public ISPublishFilterPhotoPageXaml() {
        }
    }
}
