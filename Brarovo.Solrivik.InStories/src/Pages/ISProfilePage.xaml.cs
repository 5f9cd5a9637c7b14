/*
 * Shows a user's profile page and sets its rows to a third of the screen width. It listens to a
 * static theme-change event to reload the user's placeholder photo. The page subscribes when it
 * appears and unsubscribes when it disappears. On appearing it also builds the navigation bar,
 * adding Settings and AddPublish only for the user's own profile, and then initializes the view
 * model.
 */
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISProfilePage : ISProfilePageXaml
    {
        public ISProfilePage()
        {
            InitializeComponent();
            // For example, a screen width of 360 gives rows 120 high.
            FlowListView.RowHeight = Globals.ScreenWidth / 3;
            // Static event subscription; it is removed while the page is not shown and restored
            // when it appears again.
            ISBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            BindingContext.GecoUserItem.ReloadPlaceholderPhoto();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding means the handler added in the constructor is not attached
            // twice, which would reload the photo twice per theme change.
            ISBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            ISBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            InStoriesNavigationBar.NavigationAction middleButtonAction = InStoriesNavigationBar.NavigationAction.None;
            InStoriesNavigationBar.NavigationAction rightButtonAction = InStoriesNavigationBar.NavigationAction.None;
            // Comparing with true treats a null context or user as not the own user, so both
            // buttons stay None.
            if (BindingContext?.GecoUserItem?.IsOwnUser == true)
            {
                middleButtonAction = InStoriesNavigationBar.NavigationAction.Settings;
                rightButtonAction = InStoriesNavigationBar.NavigationAction.AddPublish;
            }
            var navigationConfiguration = new NavigationBarConfiguration(
                leftAction: InStoriesNavigationBar.NavigationAction.Back,
                rightSecondaryAction: middleButtonAction,
                rightAction: rightButtonAction)
            {
                Title = "@" + BindingContext?.GecoUserItem?.UserName
            };
            navigationConfiguration.Configure(this.NavigationBar);
            BindingContext.Initialize();
        }        

        protected override void OnDisappearing()
        {
            // The static event can outlive the page, so unsubscribing stops theme changes from
            // reaching a page that is not shown.
            ISBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            FlowListView.OnDisappearing();
            base.OnDisappearing();
        }

        public void Dispose()
        {
        }
    }
}
