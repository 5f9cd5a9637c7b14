/*
 * Shows a download page that sets up its navigation bar with a back action and closes through
 * NavigationBar.Close when Cancel or Return is tapped or when the binding context raises
 * OnDocumentOpened. Handlers are attached in OnAppearing and removed in OnDisappearing, so each
 * visible period holds exactly one subscription.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCDownloadPage : BCDownloadPageXaml
    {
        public BCDownloadPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var navigationBarConfiguration = new NavigationBarConfiguration(
                leftAction: BCNavigationBar.NavigationAction.Back,
                rightAction: BCNavigationBar.NavigationAction.None);

            navigationBarConfiguration.Configure(NavigationBar);
            CancelButton.Clicked += OnCancelClicked;
            ReturnButton.Clicked += OnCancelClicked;
            BindingContext.OnDocumentOpened += CloseView;
        }

        protected override void OnDisappearing()
        {
            CancelButton.Clicked -= OnCancelClicked;
            ReturnButton.Clicked -= OnCancelClicked;
            // Unsubscribing here stops a hidden page from reacting to a later document-open event.
            BindingContext.OnDocumentOpened -= CloseView;
            base.OnDisappearing();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // The task is discarded rather than awaited, so appearing isn't blocked while
            // initialization runs.
            _ = BindingContext.InitializeAsync(AcquireCancellationTokenForRequest()).ConfigureAwait(false);
        }

        public void CancelClicked()
        {
            // Outstanding request tokens are cancelled before closing, so a running initialization
            // can stop.
            CancelTokensForRequests();
            NavigationBar.Close();
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            CancelClicked();
        }

        private void CloseView(object sender, EventArgs e)
        {
            NavigationBar.Close();
        }
    }
}
