/*
 * Shows a popup whose close, cancel and action buttons each take the page off the popup stack and
 * then notify the TablonPopupViewModel set as its binding context.
 */
namespace Brarovo.Solrivik.Tablon.Pages
{
    using Rg.Plugins.Popup.Services;
	using Brarovo.Solrivik.Comun.Controls;
	using Brarovo.Solrivik.Tablon.ViewModels;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using System;

    public partial class TablonPopupPage : PopupPage
    {       
        public TablonPopupPage()
        {
            InitializeComponent();

            // Close and cancel share one handler, so both end in the view model's close callback.
            this.CloseButton.Clicked += (sender, e) => this.OnCloseClicked(sender, e);
            this.CancelButton.Clicked += (sender, e) => this.OnCloseClicked(sender, e);
            this.ActionButton.Clicked += (sender, e) => this.OnActionClicked(sender, e);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void OnCloseClicked(object sender, EventArgs e)
        {
            // The cast throws if the binding context is not a TablonPopupViewModel.
            TablonPopupViewModel popupViewModel = (TablonPopupViewModel)this.BindingContext;
            // The view model hears of the close only after removal finishes.
            await PopupNavigation.Instance.RemovePageAsync(this);            
            popupViewModel.OnPopupClose();
            
        }

        private async void OnActionClicked(object sender, EventArgs e)
        {
            TablonPopupViewModel popupViewModel = (TablonPopupViewModel)this.BindingContext;
            await PopupNavigation.Instance.RemovePageAsync(this);
            popupViewModel.OnPopupAction();

        }
    }
}
