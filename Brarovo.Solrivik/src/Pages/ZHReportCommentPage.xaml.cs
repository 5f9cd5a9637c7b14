using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class ZHReportCommentPage : ZHReportCommentPageXaml
    {
        public ZHReportCommentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Marks ZH as the current site section on every appearance, since returning from
            // another page may have left a different section set.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;
            // Hides the slide-up menu so it does not cover the report editor.
            RootPage.Instance().HideSlideUpMenu(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
