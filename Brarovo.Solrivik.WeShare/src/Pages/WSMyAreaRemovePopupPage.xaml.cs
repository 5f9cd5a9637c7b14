/*
 * Page with XAML compiled at build time; its OnAppearing only defers to the base class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSMyAreaRemovePopupPage : WSMyAreaRemovePopupPageXaml
    {
        public WSMyAreaRemovePopupPage ()
		{
			// Builds the XAML-declared controls, so it must run before any code touches them.
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
