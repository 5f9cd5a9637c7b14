/*
 * Each time the page appears, it sets the shared navigation bar through WSRootPage: Home for
 * online activities, Back otherwise, with no other actions, and the page's title.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSActivityResultsPage
    {

        readonly bool isOnlineActivity;
        public bool IsOnlineActivity { get { return isOnlineActivity; } }

        public WSActivityResultsPage(bool isOnline = false)
        {
            // Defaults to false, so a page built without an argument shows Back.
            isOnlineActivity = isOnline;

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var homeIcon = WeShareNavigationBar.NavigationAction.Back;

            if (isOnlineActivity)
            {
                homeIcon = WeShareNavigationBar.NavigationAction.Home;
            }

            // Reapplied on every appearance, so returning to this page restores its bar.
            WSRootPage.ConfigureNavigationBarActions(Navigation, new NavigationBarConfiguration(homeIcon, WeShareNavigationBar.NavigationAction.None, WeShareNavigationBar.NavigationAction.None) { Title = Title});
        }
    }
}
