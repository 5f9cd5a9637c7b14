/*
 * Xamarin.Forms page that loads its compiled XAML layout and, whenever it is shown, sets the
 * shared current site header value to the Inet value.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRInformativePage : QRInformativePageXaml
    {
        public QRInformativePage ()
		{
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance rather than once at construction, so the global is set
            // again whenever the page is shown, including after navigating back.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.InetValue;
        }
    }
}
