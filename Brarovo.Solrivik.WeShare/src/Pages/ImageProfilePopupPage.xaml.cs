/*
 * A popup page that listens to its access button only while it is on screen. A tap hands the
 * profile access to the view model bound to that button, then removes the popup. A separate tapped
 * handler only closes the popup.
 */
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.WeShare.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageProfilePopupPage : PopupPage
    {        
        IPageFactory pageFactory = DependencyService.Get<IPageFactory>();
        public ImageProfilePopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Pairing this subscription with the removal in OnDisappearing keeps one handler
            // attached per showing, so a popup shown again does not run the click twice.
            AccessButton.Clicked += OnAccessClicked;
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            AccessButton.Clicked -= OnAccessClicked;
        }

        private void OnAccessClicked(object sender, EventArgs e)
        {
            var button = sender as WeShareButton;
            if (button != null)
            {
                // The view model is read from the button's own binding context, not from the
                // page's.
                var imageProfilePopupViewModel = button.BindingContext as ImageProfilePopupViewModel;
                // The task is not awaited, so the handler returns at once while the hand-off and
                // the pop carry on.
                AccessSolrivikProfile(imageProfilePopupViewModel).ConfigureAwait(false);                
            }
        }
        
        void OnClosePopupItemTapped(object sender, EventArgs args)
        {
            Close().ConfigureAwait(false);            
        }

        private async Task Close()
        {
            await Navigation.PopPopupAsync();
        }

        private async Task AccessSolrivikProfile(ImageProfilePopupViewModel imageProfilePopupViewModel)
        {
            // The hand-off runs before the pop, so the popup is still on screen while
            // OnAccessInetProfile executes.
            imageProfilePopupViewModel.OnAccessInetProfile();
            await Navigation.PopPopupAsync();
        }
    }
}
