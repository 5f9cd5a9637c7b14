/*
 * Code-behind that connects the page's flow list and carousel to its SolidarityViewModel. Event
 * handlers are attached in OnAppearing and detached in OnDisappearing. On appearing and on
 * pull-to-refresh, the view model is initialised, then its text, banner and view loads are started
 * without being awaited. A change in the carousel position loads the article for that position.
 * When the last banner scrolls into view and HasUpdate is set, banners are requested again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class SolidarityPage : SolidarityPageXaml
    {
        public SolidarityPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FlowListView.FlowItemAppearing += OnBannerItemAppearing;
            FlowListView.RefreshCommand = new Command(RefreshData);
            CarouselView.PropertyChanged += CarouselView_PropertyChanged;
            BindingContext.Init(false);
            LoadSyncInitialData();
            // Not awaited, so OnAppearing returns while loading continues; the inner await has no
            // ConfigureAwait, so the button change after it resumes on the captured context.
            LoadInitialDataAsync().ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            FlowListView.FlowItemAppearing -= OnBannerItemAppearing;
            CarouselView.PropertyChanged -= CarouselView_PropertyChanged;
        }

        private async Task LoadInitialDataAsync()
        {
            // The button stays hidden while LoadView runs; if LoadView throws, the line that shows
            // it again never runs.
            MoreNewsButton.IsVisible = false;
            await BindingContext.LoadView();
            MoreNewsButton.IsVisible = true;
        }

        private void LoadSyncInitialData()
        {
            // Both tasks are started without waiting, so they run alongside each other and
            // LoadInitialDataAsync.
            BindingContext.GetInitialText().ConfigureAwait(false);
            BindingContext.GetBannerListAsync(0).ConfigureAwait(false);
        }

        private void RefreshData()
        {
            // None of the loads below are awaited, so IsRefreshing goes back to false as soon as
            // they have started.
            BindingContext.IsRefreshing = true;
            BindingContext.Init(true);
            LoadSyncInitialData();
            LoadInitialDataAsync().ConfigureAwait(false);
            BindingContext.IsRefreshing = false;
        }

        private void CarouselView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var carouselProperties = sender as global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
            if (BindingContext.SolidaritiesItem != null && BindingContext.SolidaritiesItem.Count() > 0)
            {
                // On iOS the load is posted to the main thread; on other platforms it runs on the
                // thread that raised the event.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindingContext.LoadArticleData(carouselProperties.Position);
                    });
                } else
                {
                    BindingContext.LoadArticleData(carouselProperties.Position);
                }
            }
        }

        private void OnCarouselStateChanged(object sender, CarouselState e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Pull-to-refresh is off only while the carousel is in the Dragging state and back
                // on for any other state.
                FlowListView.IsPullToRefreshEnabled = !(e == CarouselState.Dragging);
            }
        }

        private void OnBannerItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var bindingContext = (sender as FlowListView).BindingContext as SolidarityViewModel;
            if (bindingContext.HasUpdate)
            {
                var lastBanner = e.Item as SolidarityBanner;
                // Only the list's final banner triggers the request; reference equality with
                // LastOrDefault applies unless SolidarityBanner overrides equality.
                if (lastBanner != null && bindingContext.Banners != null && bindingContext.Banners.LastOrDefault() == lastBanner)
                {
                    bindingContext.GetBannerListAsync(0).ConfigureAwait(false);
                }
            }
        }
    }
}
