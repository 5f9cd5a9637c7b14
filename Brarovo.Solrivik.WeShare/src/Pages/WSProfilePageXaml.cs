/*
 * Declares a page type deriving from ModelBoundContentPage, with WSProfileViewModel as its type
 * argument.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;
using static Brarovo.Solrivik.WeShare.ViewModels.WSProfileViewModel;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSProfilePageXaml : ModelBoundContentPage<WSProfileViewModel>
    {
        /// <summary>
        /// The body is empty, so only the base class's parameterless constructor does any setup.
        /// </summary>
        public WSProfilePageXaml()
        {
        }
    }
}
