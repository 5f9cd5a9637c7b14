/*
 * Declares a Xamarin.Forms page that passes ISPublishCommentPhotoViewModel to its generic base and
 * adds no behavior.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISPublishCommentPhotoPageXaml : ModelBoundContentPage<ViewModels.ISPublishCommentPhotoViewModel>
    {
        /// <summary>
        /// The body is empty, so construction does only what the base constructor does.
        /// </summary>
        public ISPublishCommentPhotoPageXaml()
        {
            
        }
    }
}
