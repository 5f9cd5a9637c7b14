/*
 * Configures a Xamarin.Forms page so that, each time it appears, the shared navigation bar gets
 * Back and Map actions and the view model checks the selected trips.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.ContentViews;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WSExpressTripResultsListPage : WSExpressTripResultsListPageXaml
    {
        public WSExpressTripResultsListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
		{
            base.OnAppearing();
            // Built on every appearance, so the bar takes the page's Title as it is at that
            // moment.
            var navigationBarConfiguration = new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Back, WeShareNavigationBar.NavigationAction.Map, WeShareNavigationBar.NavigationAction.None)
            {
                Title = Title,
                RightCommand = new Command(() => GoToMap())
            };

            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, navigationBarConfiguration);

            BindingContext.CheckSelectedTrips();
        }

        private void GoToMap()
		{
            // GoToMap starts the view model's map navigation without awaiting it, so it returns at
            // once.
            BindingContext.NavigateToMapPage().ConfigureAwait(false);
		}

	}
}
