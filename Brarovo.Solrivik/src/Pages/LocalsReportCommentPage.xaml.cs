/*
 * A Xamarin.Forms page that, each time it is shown, sets the shared current-site value to the
 * locals value and asks the root page to hide its slide-up menu.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class LocalsReportCommentPage : LocalsReportCommentPageXaml
    {
        public LocalsReportCommentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance rather than once in the constructor, so the shared
            // value is set again whenever the page returns to view.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.LocalsValue;
            RootPage.Instance().HideSlideUpMenu(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
