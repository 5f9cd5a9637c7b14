/*
 * A popup page that closes itself when any of its three buttons is clicked, then reports either a
 * close or an action to the ISPopupViewModel set as its BindingContext.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {

        public ISPopupPage()
        {
            InitializeComponent();
            // The close and cancel buttons share one handler, so both lead to the same
            // OnPopupClose call.
            this.CloseButton.Clicked += (sender, e) => this.OnCloseClicked(sender, e);
            this.CancelButton.Clicked += (sender, e) => OnCloseClicked(sender, e);
            this.ActionButton.Clicked += (sender, e) => OnActionClicked(sender, e);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        /// <summary>
        /// Close Popup handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        private async void OnCloseClicked(object sender, EventArgs e)
        {
            // BindingContext must already be an ISPopupViewModel when a button is clicked; any
            // other type makes this cast throw.
            var popupViewModel = (ISPopupViewModel)this.BindingContext;
            // The page is removed before the view model is notified, so OnPopupClose runs only
            // after the popup is dismissed.
            await PopupNavigation.Instance.RemovePageAsync(this);
            popupViewModel.OnPopupClose();
        }

        /// <summary>
        /// Action Popup handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        private async void OnActionClicked(object sender, EventArgs e)
        {
            var popupViewModel = (ISPopupViewModel)this.BindingContext;
            await PopupNavigation.Instance.RemovePageAsync(this);
            // Same order as closing, but this reports OnPopupAction instead.
            popupViewModel.OnPopupAction();
        }

    }
}
