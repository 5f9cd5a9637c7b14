using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Report of a Journal comment: the reason typed by the user, sent by
    /// JournalReportCommentViewModel (site Journal).
    /// </summary>
    public partial class JournalReportCommentPage : JournalReportCommentPageXaml
    {
        public JournalReportCommentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.JournalValue;

            RootPage.Instance().HideSlideUpMenu(false);
        }
    }
}
