/*
 * A popup page whose access button, wired only while the page is visible, passes the tap to the
 * button's view model and then closes the popup; a separate tap handler only closes it.
 */
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.InStories.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageProfilePopupPage : PopupPage
    {
        private IPageFactory pageFactory = DependencyService.Get<IPageFactory>();

        public ImageProfilePopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so showing the page again does not
            // attach a second handler.
            AccessButton.Clicked += OnAccessClicked;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            AccessButton.Clicked -= OnAccessClicked;
        }

        private void OnAccessClicked(object sender, EventArgs e)
        {
            if (sender is InStoriesButton button)
                AccessSolrivikProfile(button.BindingContext as ImageProfilePopupViewModel).ConfigureAwait(false);
        }
        void OnClosePopupItemTapped(object sender, EventArgs args)
        {
            Close().ConfigureAwait(false);
        }
        private async Task Close()
        {
            await Navigation.PopPopupAsync(true);
        }

        private async Task AccessSolrivikProfile(ImageProfilePopupViewModel imageProfilePopupViewModel)
        {
            // The view model's action runs first; the popup is removed only after that call
            // returns.
            imageProfilePopupViewModel.OnAccessSolrivikProfile();
            await Navigation.PopPopupAsync(true);
        }
    }
}
