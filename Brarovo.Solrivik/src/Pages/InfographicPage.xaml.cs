/*
 * Starts the binding context's initialization on first appearance and cleans up a
 * platform-specific hybrid web view on every disappearance.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class InfographicPage : InfographicPageXaml
    {

        public InfographicPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // Started without awaiting, so appearing does not wait for it; skipped when no binding
            // context is set.
            BindingContext?.InitializeAsync().ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            GetHybridWebView().Cleanup();
        }

        private HybridWebView GetHybridWebView()
        {
            // iOS uses the iOSHybridWebView control; every other platform uses HybridWebView.
            return Device.RuntimePlatform == Device.iOS ? iOSHybridWebView : HybridWebView;
        }

    }
}
