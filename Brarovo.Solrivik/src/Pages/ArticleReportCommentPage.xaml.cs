/*
 * Hides the root slide-up menu when shown, then sends the typed report text through the binding
 * context and pops back when the report button is pressed.
 */
using Xamarin.Forms;
namespace Brarovo.Solrivik.Pages
{
	public partial class ArticleReportCommentPage : ArticleReportCommentPageXaml
	{

		public ArticleReportCommentPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			RootPage.Instance().HideSlideUpMenu();
			ReportButton.Command = new Command<Button>(OnReportButtonCommand);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		void OnReportButtonCommand(Button sender)
		{
			var report = ReportText.Text;
			// Neither this call nor the pop below is awaited, so the page closes without waiting
			// for the report to finish.
			BindingContext.ReportCommentAsync(report).ConfigureAwait(false);
			Navigation.PopAsync().ConfigureAwait(false);
		}
	}
}
