/*
 * Shows a popup bound to a new LoadingPopupViewModel; returning true from the back-button handler
 * keeps it open.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Pages.Loading
{
	public partial class LoadingPopupPage : PopupPage
	{
		public LoadingPopupPage()
		{
			InitializeComponent();
            BindingContext = new LoadingPopupViewModel();
		}

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
	}
}
