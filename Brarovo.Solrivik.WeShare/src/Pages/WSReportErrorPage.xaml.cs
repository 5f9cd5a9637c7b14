/*
 * A Xamarin.Forms page built from compiled XAML; its code only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WSReportErrorPage : WSReportErrorPageXaml
	{
		public WSReportErrorPage()
		{
			// Builds the controls declared in the page's XAML.
			InitializeComponent ();
		}

		protected override void OnAppearing()
        {
            base.OnAppearing();
		}
    }
}
