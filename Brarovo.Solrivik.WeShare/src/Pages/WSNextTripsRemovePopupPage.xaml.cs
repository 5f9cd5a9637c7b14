/*
 * Builds a XAML-compiled Xamarin.Forms page whose appearance handling only calls the base class
 * implementation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
 public partial class WSNextTripsRemovePopupPage : WSNextTripsRemovePopupPageXaml
	{
		/// <summary>
		/// InitializeComponent loads the compiled XAML, so named elements exist once construction
		/// finishes.
		/// </summary>
		public WSNextTripsRemovePopupPage()
		{ InitializeComponent();  }

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
	}
}
