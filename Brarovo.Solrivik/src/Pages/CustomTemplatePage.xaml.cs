/*
 * Shows a page bound to a CustomTemplateViewModel, starting the view model's initialization on
 * first appearance and cleaning up the platform's hybrid web view each time the page disappears.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class CustomTemplatePage : CustomTemplatePageXaml
    {
        public CustomTemplatePage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // Skipped when no binding context is set; the task is not awaited, so appearing
            // continues while it runs.
            BindingContext?.InitializeAsync().ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            GetHybridWebView().Cleanup();
        }

        private Comun.Controls.HybridWebView GetHybridWebView()
        {
            // iOS has its own web view control; other platforms use HybridWebView.
            if (Device.RuntimePlatform == Device.iOS)
            {
                return iOSHybridWebView;
            }
            else
            {
                return HybridWebView;
            }
        }
    }

    public class CustomTemplatePageXaml : ModelBoundContentPage<CustomTemplateViewModel>
    {
    }
}
