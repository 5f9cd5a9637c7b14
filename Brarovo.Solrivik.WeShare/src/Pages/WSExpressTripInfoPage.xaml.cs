/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time, and which adds no
 * behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSExpressTripInfoPage : WSExpressTripInfoPageXaml
    {
        public WSExpressTripInfoPage()
        {
            // Builds the controls declared in XAML, so it must run before any of them are touched.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
