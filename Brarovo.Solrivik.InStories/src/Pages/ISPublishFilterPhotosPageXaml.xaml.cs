/*
 * Declares a page whose generic base class is given ISPublishFilterPhotosViewModel as its
 * view-model type.
 */
using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISPublishFilterPhotosPageXaml : ModelBoundContentPage<ISPublishFilterPhotosViewModel>
    {
        /// <summary>
        /// Adds no setup of its own beyond what the base class constructor does.
        /// </summary>
        public ISPublishFilterPhotosPageXaml()
        {
        }
    }
}
