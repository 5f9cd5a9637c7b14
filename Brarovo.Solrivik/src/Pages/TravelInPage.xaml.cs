/*
 * Code-behind for a page that, on each appearance, sets the shared current-site value to the
 * travel-in value and, on disappearing, notifies its articles list.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class TravelInPage : TravelInPageXaml
    {
        public TravelInPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reassigned on every appearance, so the shared value again names this page after
            // another page changed it.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.TravelInValue;
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            ArticlesFlowListView.OnDisappearing();
        }

    }
}
