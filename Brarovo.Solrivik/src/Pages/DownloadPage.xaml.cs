using System;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Downloads a document with its progress and opens it; cancel (or back after an error) stops
    /// the download and closes the page, which also closes once the document is open.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadPage : DownloadPageXaml
    {
        public DownloadPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            BindingContext.InitializeAsync(AcquireCancellationTokenForRequest()).ConfigureAwait(false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CancelButton.Clicked += OnCancelClicked;
            ReturnButton.Clicked += OnCancelClicked;
            BindingContext.OnDocumentOpened += OnDocumentOpened;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CancelButton.Clicked -= OnCancelClicked;
            ReturnButton.Clicked -= OnCancelClicked;
            BindingContext.OnDocumentOpened -= OnDocumentOpened;
        }

        void OnCancelClicked(object sender, EventArgs e)
        {
            CancelTokensForRequests();
            NavigationBar.Back();
        }

        void OnDocumentOpened(object sender, EventArgs e)
        {
            NavigationBar.Back();
        }
    }
}
