/*
 * Shows a page whose navigation bar is set up on each appearance with a back action and a title
 * from TextResources.accepted_legal_texts.
 */
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Brarovo.Solrivik.InStories.Behaviors;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISLegalAdvicesPage : ISLegalAdvicesPageXaml
    {
        public ISLegalAdvicesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Built in OnAppearing rather than the constructor, so the bar is configured again
            // each time the page is shown. Only the first slot is Back; the other three are None.
            NavigationBarConfiguration configuration = new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStoriesNavigationBar.NavigationAction.None, InStoriesNavigationBar.NavigationAction.None, InStoriesNavigationBar.NavigationAction.None)
            {
                Title = TextResources.accepted_legal_texts
            };
            configuration.Configure(NavigationBar);
        }

        protected override void OnDisappearing()
        {
            // Only calls the base class, with no teardown of its own.
            base.OnDisappearing();
        }
    }
}
