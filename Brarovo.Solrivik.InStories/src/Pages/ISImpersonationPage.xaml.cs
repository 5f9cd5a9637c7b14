/*
 * Shows the page that lists the channels the user can act as, with a back-only navigation bar
 * titled for channels.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// The channels the own user can act as.
    /// </summary>
    public partial class ISImpersonationPage : ISImpersonationPageXaml
    {
        public ISImpersonationPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The bar is configured again on every appearing, with Back as its only action.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back)
            {
                Title = TextResources.is_profile_channels_button
            }.Configure(NavigationBar);
        }
    }
}
