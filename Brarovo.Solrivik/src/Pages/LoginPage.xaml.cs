/*
 * Shows the login page, and while it is on screen it broadcasts a resizable-page flag through
 * MessagingCenter. It hides the footer row when the soft keyboard opens and restores it when the
 * keyboard closes.
 */
using Brarovo.Solrivik.Comun.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : Pages.LoginPageXaml
	{
		public LoginPage()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is paired with the false sent in OnDisappearing, so the flag is true only while
            // this page is visible.
            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);

            BindingContext.IsSummited = false;
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // Only the Opening and Closing transitions resize the page; every other status leaves
            // the layout unchanged.
            if (keyboardStatus == KeyboardStatus.Closing || keyboardStatus == KeyboardStatus.Opening)
            {
                this.ResizePage(keyboardStatus == KeyboardStatus.Closing);
            }
        }
		
        private void ResizePage(bool expand)
        {
            FooterGrid.IsVisible = expand;
            // For example, Closing passes true, which gives row 1 a height of 95 and shows the
            // footer, while Opening sets the height to 0 and hides it.
            if (expand)
                MainGrid.RowDefinitions[1].Height = 95;
            else
                MainGrid.RowDefinitions[1].Height = 0;
        }

        protected override bool OnBackButtonPressed()
        {
            BindingContext.NavigateToHomePublic();
            // Returning true marks the back press as handled, so the default back navigation does
            // not run after NavigateToHomePublic.
            return true;
        }
    }
}
