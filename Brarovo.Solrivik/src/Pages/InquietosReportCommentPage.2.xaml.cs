using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Pages
{
    public partial class InquietosReportCommentPage : InquietosReportCommentPageXaml
    {
		public InquietosReportCommentPage ()
        {
			InitializeComponent ();
        }

        protected override void OnAppearing()
        {
            // Sets the intranet site as current each time the page shows, so a value left by a
            // page for another site is replaced before this one works.
            base.OnAppearing();

            // Runs after the base call; the slide-up menu is hidden on every appearance.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.InetValue;

            RootPage.Instance().HideSlideUpMenu(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
