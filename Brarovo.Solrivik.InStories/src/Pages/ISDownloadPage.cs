/*
 * Page that starts its view model's initialization on first appearance and closes itself through
 * the navigation bar when the cancel or return button is pressed or the view model raises
 * OnDocumentOpened. Handlers are attached in OnAppearing and detached in OnDisappearing, so a page
 * that reappears is never subscribed twice.
 */
using Brarovo.Solrivik.InStories.ContentViews;
using System;
using Brarovo.Solrivik.InStories.ViewModels;
namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISDownloadPage : ISDownloadPageXaml
    {
        public ISDownloadPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the first navigation action is Back; the other three are None.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back,
                                           InStoriesNavigationBar.NavigationAction.None,
                                           InStoriesNavigationBar.NavigationAction.None,
                                           InStoriesNavigationBar.NavigationAction.None).Configure(NavigationBar);
            // Both buttons share one handler, so return behaves exactly like cancel.
            CancelButton.Clicked += OnCancelClicked;
            ReturnButton.Clicked += OnCancelClicked;

            BindingContext.OnDocumentOpened += CloseView;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CancelButton.Clicked -= OnCancelClicked;
            ReturnButton.Clicked -= OnCancelClicked;

            BindingContext.OnDocumentOpened -= CloseView;
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // The call is not awaited, so OnFirstAppearing returns before initialization finishes.
            BindingContext.InitializeAsync(AcquireCancellationTokenForRequest()).ConfigureAwait(false);
        }

        public void CancelClicked()
        {
            // Request tokens are cancelled before the page closes.
            CancelTokensForRequests();
            NavigationBar.Close();
        }

        void OnCancelClicked(object sender, EventArgs e)
        {
            CancelClicked();
        }

        void CloseView(object sender, EventArgs e)
        {
            NavigationBar.Close();
        }
    }
}
