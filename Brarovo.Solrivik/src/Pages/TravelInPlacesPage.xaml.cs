/*
 * A Xamarin.Forms page whose carousel items are FlowListView controls: after the XAML loads, the
 * first three get the PlacesCellDataTemplate resource as their column template. On appearing it
 * marks the TravelIn value as the current site in SiteHeadersGlobals, and on disappearing it
 * forwards OnDisappearing to the same three lists.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Brarovo.Solrivik.Pages
{
    public partial class TravelInPlacesPage : TravelInPlacesPageXaml
    {
        public TravelInPlacesPage()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates the resources and CarouselViewControl
            // this reads.
            this.SetFlowListViewTemplates();
        }

        private void SetFlowListViewTemplates()
        {
            var template = (DataTemplate)this.Resources["PlacesCellDataTemplate"];
            // Needs at least three items, each a FlowListView, or the indexing or cast throws.
            var listFlowListView = this.CarouselViewControl.ItemsSource.Cast<object>().ToList();
            ((FlowListView) listFlowListView[0]).FlowColumnTemplate = template;
            ((FlowListView) listFlowListView[1]).FlowColumnTemplate = template;
            ((FlowListView) listFlowListView[2]).FlowColumnTemplate = template;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.TravelInValue;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var listFlowListView = CarouselViewControl.ItemsSource.Cast<object>().ToList();
            ((FlowListView)listFlowListView[0]).OnDisappearing();
            ((FlowListView)listFlowListView[1]).OnDisappearing();
            ((FlowListView)listFlowListView[2]).OnDisappearing();
        }
    }
}
