/*
 * Declares a page whose behavior comes entirely from its generic base, closed over
 * LocalsHomeViewModel.
 */
using System.Runtime.CompilerServices;
using Brarovo.Solrivik.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GarroRia.Plugin.Pkpass;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Pages
{
    public class LocalsHomePageXaml : ModelBoundContentPage<LocalsHomeViewModel>
    {
        /// <summary>
        /// Empty body, so only the implicitly called base constructor does any setup.
        /// </summary>
        public LocalsHomePageXaml()
        {
        }
    }
}
