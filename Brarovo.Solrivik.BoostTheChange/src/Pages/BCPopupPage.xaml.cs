/*
 * Shows a popup whose close, cancel and action buttons remove it from the popup navigation stack
 * and then notify the BCPopupViewModel held in BindingContext. Button handlers are attached on
 * appearing and detached on disappearing, so they are active only while the page is shown.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	public partial class BCPopupPage : IClosable
	{
        public BCPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CloseButton.Clicked += this.OnCloseClicked;
            // Cancel shares the close handler, so both buttons end in OnPopupClose.
            CancelButton.Clicked += this.OnCloseClicked;
            ActionButton.Clicked += this.OnActionClicked;
        }

        protected override void OnDisappearing()
        {
            CloseButton.Clicked -= this.OnCloseClicked;
            CancelButton.Clicked -= this.OnCloseClicked;
            ActionButton.Clicked -= this.OnActionClicked;
            base.OnDisappearing();

        }
        public async Task Close()
        {
            // The view model is captured before removal and notified only once RemovePageAsync
            // finishes; a BindingContext of another type makes this cast throw.
            BCPopupViewModel popupViewModel = (BCPopupViewModel)BindingContext;
            await PopupNavigation.Instance.RemovePageAsync(this);
            popupViewModel.OnPopupClose();
        }

        private async void OnCloseClicked(object sender, EventArgs e)
        {
            await Close();
        }
        /// <summary>
        /// Follows the same steps as Close but ends with OnPopupAction instead of OnPopupClose.
        /// </summary>
        private async void OnActionClicked(object sender, EventArgs e)
        {
            BCPopupViewModel popupViewModel = (BCPopupViewModel)BindingContext;
            await PopupNavigation.Instance.RemovePageAsync(this);
            popupViewModel.OnPopupAction();
        }
    }
	
}
