/*
 * A page that starts its binding context's initialization once, with a request cancellation token,
 * and closes its navigation bar on cancel or when a document opens. Handlers are attached on
 * appearing and removed on disappearing, and the root menu is hidden while the page shows.
 */
using System;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public partial class WSDownloadPage : WSDownloadPageXaml
	{
		private bool rootMenuIsVisible;

		public WSDownloadPage()
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception)
			{
			}
		}


        protected override void OnAppearing()
        {
            base.OnAppearing();
			// These subscriptions are undone in OnDisappearing, so repeated visits do not stack
			// handlers.
			NavigationBar.OnLeftIconClicked += OnCancelClicked;
			CancelButton.Clicked += OnCancelClicked;
			ReturnButton.Clicked += OnCancelClicked;
			BindingContext.OnDocumentOpened += CloseView;
			WSRootPage.HideMenu();
        }


		protected override void OnDisappearing()
        {
            base.OnDisappearing();
			NavigationBar.OnLeftIconClicked -= OnCancelClicked;
			CancelButton.Clicked -= OnCancelClicked;
			ReturnButton.Clicked -= OnCancelClicked;
			BindingContext.OnDocumentOpened -= CloseView;
			WSRootPage.ShowMenu();
        }


		protected override void OnFirstAppearing()
        {
			base.OnFirstAppearing();
            // The task is not awaited, so initialization runs while the page is shown.
            BindingContext.InitializeAsync(AcquireCancellationTokenForRequest()).ConfigureAwait(false);
		}


		private void OnCancelClicked(object sender, EventArgs e)
		{
			// Requests are cancelled before closing, unlike CloseView, which only closes.
			CancelTokensForRequests();
			NavigationBar.Close();
		}


		private void CloseView(object sender, EventArgs e)
		{
			NavigationBar.Close();
		}
	}
}
