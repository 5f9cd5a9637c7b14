/*
 * Code-behind that only loads the compiled XAML; ZDTReportCommentPageXaml fixes its view model
 * type.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZDTReportCommentPage : ZDTReportCommentPageXaml
	{
		public ZDTReportCommentPage ()
		{
			InitializeComponent ();
		}
	}
}
