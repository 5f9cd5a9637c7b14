/*
 * Code-behind for a page bound to a tag item that sizes its flow list rows from the screen width,
 * reports the tag name to analytics and sets a back-only navigation bar on appearing, and passes
 * disappearing on to the list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISHashtagPage : ISHashtagPageXaml
    {
        public ISHashtagPage()
        {
            InitializeComponent();
            // Each row is a third of the screen width, so a 360-wide screen gives 120-high rows.
            FlowListView.RowHeight = Globals.ScreenWidth / 3;
        }

        protected override void OnAppearing()
        {
            // With no tag item, null is passed as the name.
            SetGoogleAnalyticsParameters(BindingContext.TagItem?.Name);
            base.OnAppearing();
            new NavigationBarConfiguration(
                InStoriesNavigationBar.NavigationAction.Back,
                InStoriesNavigationBar.NavigationAction.None,
                InStoriesNavigationBar.NavigationAction.None,
                InStoriesNavigationBar.NavigationAction.None).Configure(NavigationBar);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The list view's own disappearing step runs after the base page's.
            FlowListView.OnDisappearing();
        }
    }
}
