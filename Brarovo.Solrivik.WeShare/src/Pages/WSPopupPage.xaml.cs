/*
 * Shows a popup whose close, cancel and action buttons hand off to the bound view model. Button
 * handlers are attached when the page appears and detached when it disappears, and the view
 * model's title, info and icon text are cleared on disappearing.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public WSPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Pairs with the removals in OnDisappearing, so showing the popup again doesn't stack
            // duplicate handlers.
            CloseButton.Clicked += OnCloseClicked;
            CancelButton.Clicked += OnCloseClicked;
            ActionButton.Clicked += OnActionClicked;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as WSPopupViewModel).Title = string.Empty;
            (BindingContext as WSPopupViewModel).TitleInfo = string.Empty;
            (BindingContext as WSPopupViewModel).Icon = string.Empty;
            CloseButton.Clicked -= OnCloseClicked;
            CancelButton.Clicked -= OnCloseClicked;
            ActionButton.Clicked -= OnActionClicked;
        }
        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Shared by the close and cancel buttons.
        /// </summary>
        private async void OnCloseClicked(object sender, EventArgs e)
        {
            // Read before removal, so OnPopupClose runs only once the page is off the popup stack.
            WSPopupViewModel popupViewModel = (WSPopupViewModel)BindingContext;
            await PopupNavigation.Instance.RemovePageAsync(this);
            popupViewModel.OnPopupClose();
        }

        private async void OnActionClicked(object sender, EventArgs e)
        {
            WSPopupViewModel popupViewModel = (WSPopupViewModel)BindingContext;
            // Awaited first, so OnPopupAction runs after the popup has closed.
            await Navigation.PopPopupAsync();
            popupViewModel.OnPopupAction();
        }
    }
}
