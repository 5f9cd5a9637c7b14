/*
 * Declares a Xamarin.Forms page tied to ISNotificationViewModel through the generic
 * ModelBoundContentPage base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.ViewModels;
using Brarovo.Solrivik.InStories;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISNotificationPageXaml : ModelBoundContentPage<ISNotificationViewModel>
    {
        /// <summary>
        /// The empty body adds nothing, so any setup comes from the implicitly called base
        /// constructor.
        /// </summary>
        public ISNotificationPageXaml()
        {
        }
    }
}
