/*
 * Page that, on each appearance, marks fashion as the current site and hides the root page's
 * slide-up menu.
 */
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class FashionReportCommentPage : FashionReportCommentPageXaml
	{
		public FashionReportCommentPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

            // Set on each appearance rather than in the constructor, so the shared value is
            // applied again whenever the page is shown.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;

            RootPage.Instance().HideSlideUpMenu();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
	}
}
