/*
 * Code-behind for a XAML page: the constructor loads its declared controls, and appearing defers
 * entirely to the base class.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Comun.Localization;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Converter;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSMyAreaRemoveRequestPopupPage : WSMyAreaRemoveRequestPopupPageXaml
    {
        public WSMyAreaRemoveRequestPopupPage()
        {
            // Named XAML elements stay unset until this runs, so any code that touches them
            // belongs after it.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
