/*
 * Code-behind that builds the XAML layout and, whenever the page appears, shows the root menu and
 * sets the navigation bar to a Home action plus two None actions, titled with the page's title.
 */
namespace Brarovo.Solrivik.WeShare.Pages
{
    using ContentViews;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSProfilePage
    {
        public WSProfilePage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            WSRootPage.ShowMenu();
            // BindingContext must already be set when the page appears, because its Navigation is
            // read on every appearance.
            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Home, WeShareNavigationBar.NavigationAction.None, WeShareNavigationBar.NavigationAction.None) { Title = Title });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
