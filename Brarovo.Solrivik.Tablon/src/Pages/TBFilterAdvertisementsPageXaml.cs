/*
 * Declares a Xamarin.Forms page type that passes TBFilterAdvertisementsViewModel as the base
 * class's generic argument.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBFilterAdvertisementsPageXaml : ModelBoundContentPage<TBFilterAdvertisementsViewModel>
    {
        /// <summary>
        /// Adds no setup of its own beyond the base class constructor.
        /// </summary>
        public TBFilterAdvertisementsPageXaml()
        {

        }
    }
}
