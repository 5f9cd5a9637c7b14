/*
 * Declares a page type bound, through its generic base class, to
 * WSNextTripsRemoveRequestPopupViewModel, adding no members beyond an empty constructor.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSNextTripsRemoveRequestPopupPageXaml : ModelBoundContentPage<WSNextTripsRemoveRequestPopupViewModel>
    {
        /// <summary>
        /// The body is empty, so all setup comes from the base class's parameterless constructor,
        /// which runs implicitly first.
        /// </summary>
        public WSNextTripsRemoveRequestPopupPageXaml()
        {
        }
    }
}
