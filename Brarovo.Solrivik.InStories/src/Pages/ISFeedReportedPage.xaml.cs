/*
 * Loads its compiled XAML once when constructed, then sets its navigation bar to a close action
 * each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISFeedReportedPage : ISFeedReportedXaml
    {
        public ISFeedReportedPage()
        {
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Built on every appearance, so returning to this page reapplies the close action to
            // NavigationBar.
            NavigationBarConfiguration navigationBarConfiguration = new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Close);
            navigationBarConfiguration.Configure(NavigationBar);
        }
    }
}
