/*
 * Xamarin.Forms page that loads its compiled XAML layout when constructed and calls
 * WSRootPage.HideMenu each time it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSHomePage : WSHomePageXaml
    {
        public WSHomePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The call is static, so it needs no reference to a root page instance.
            WSRootPage.HideMenu();
        }
    }
}
