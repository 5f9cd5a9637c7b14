/*
 * Declares a page typed to WSMyAreaRemovePopupViewModel through its generic base, with no
 * behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSMyAreaRemovePopupPageXaml : ModelBoundContentPage<WSMyAreaRemovePopupViewModel>
    {
        /// <summary>
        /// The constructor body is empty, so any setup comes from the base.
        /// </summary>
        public WSMyAreaRemovePopupPageXaml()
        {
        }
    }
}
