/*
 * Each time the page appears, it sets its navigation bar to a back action on the left and an
 * add-publish action on the right, then initializes its binding context.
 */
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFollowedPage : ISFollowedPageXaml
	{
        public ISFollowedPage()
        {
            InitializeComponent();
           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs in OnAppearing rather than the constructor, so the bar actions are
            // reapplied every time the page is shown.
            new NavigationBarConfiguration(
                                            leftAction: ContentViews.InStoriesNavigationBar.NavigationAction.Back,
                                            rightAction: ContentViews.InStoriesNavigationBar.NavigationAction.AddPublish,
                                            rightSecondaryAction: ContentViews.InStoriesNavigationBar.NavigationAction.None,
                                            rightTertiaryAction: ContentViews.InStoriesNavigationBar.NavigationAction.None
                                          ).Configure(this.NavigationBar);
            // This runs after the bar is configured, and again on every appearance.
            base.BindingContext.Initialize();
        }
	}
}
