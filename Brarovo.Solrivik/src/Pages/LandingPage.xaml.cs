/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LandingPage : LandingPageXaml
    {
        public LandingPage()
        {
            // Builds the page's XAML-declared controls, which stay unusable before this call.
            InitializeComponent();
        }
    }
}
