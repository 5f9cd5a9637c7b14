/*
 * Forwards the page's appearing and disappearing events to its binding context, and on each
 * appearance sets the navigation bar to a back action and the localized export-data title.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISDownloadDataPage : ISDownloadDataPageXaml
    {
        public ISDownloadDataPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Null-conditional, so a page without a binding context still appears.
            BindingContext?.OnAppearing();
            
            var navBarConfiguration = new NavigationBarConfiguration(
                InStoriesNavigationBar.NavigationAction.Back,
                InStoriesNavigationBar.NavigationAction.None,
                InStoriesNavigationBar.NavigationAction.None,
                InStoriesNavigationBar.NavigationAction.None)
            {
                Title = TextResources.is_export_data
            };  
            // Runs on every appearance, so the bar is reset whenever the page returns.
            navBarConfiguration.Configure(NavigationBar);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BindingContext?.OnDisappearing();
        }
    }
}
