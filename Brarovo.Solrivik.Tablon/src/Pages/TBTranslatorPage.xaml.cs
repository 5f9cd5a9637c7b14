/*
 * Content page bound to TBTranslatorViewModel through a non-generic XAML base class, with top
 * padding set to the status bar height.
 */
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Tablon.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class TBTranslatorPage : TBTranslatorPageXaml
	{
		public TBTranslatorPage()
		{
			InitializeComponent();
			this.Padding = new Thickness(0, Globals.StatusBarHeight, 0, 0);
		}
	}

	public class TBTranslatorPageXaml : ModelBoundContentPage<TBTranslatorViewModel> { }
}
