/*
 * Page code-behind that, each time the page appears, sets the navigation bar to a Back action
 * only, titled with this page's Title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.WeShare.ContentViews;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSShareCarResultsPage : WSShareCarResultsPageXaml
    {


        #region CONSTRUCTORS

        public WSShareCarResultsPage()
        {
            // Builds the XAML-declared elements, which are compiled at build time per the class
            // attribute.
            InitializeComponent();
        }

        #endregion CONSTRUCTORS



        #region OVERRIDE METHODS


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page reapplies its bar settings.
            WSRootPage.ConfigureNavigationBarActions(Navigation, new NavigationBarConfiguration((WeShareNavigationBar.NavigationAction.Back), WeShareNavigationBar.NavigationAction.None, WeShareNavigationBar.NavigationAction.None) { Title = Title });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion
    }
}
