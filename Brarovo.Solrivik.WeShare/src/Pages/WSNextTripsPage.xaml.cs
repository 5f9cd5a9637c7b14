/*
 * A page that, each time it becomes visible, shows the root menu and resets the shared navigation
 * bar to a Home action and this page's title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.ContentViews;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSNextTripsPage : WSNextTripsPageXaml
    {

        #region Constructor
        public WSNextTripsPage()
        {
            // Builds the page from its compiled XAML.
            InitializeComponent();
        }
        #endregion

        #region Overrides
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from a pushed page, so the menu comes
            // back after another page changed it.
            WSRootPage.ShowMenu();
            // Home as the first action and None for the other two; Title is read now, so a title
            // set later shows on the next appearance.
            WSRootPage.ConfigureNavigationBarActions(base.Navigation, new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Home,
                                                                                                          WeShareNavigationBar.NavigationAction.None,
                                                                                                          WeShareNavigationBar.NavigationAction.None)
                                                                                    {
                                                                                        Title = Title
                                                                                    });
        }
        #endregion
    }

}
