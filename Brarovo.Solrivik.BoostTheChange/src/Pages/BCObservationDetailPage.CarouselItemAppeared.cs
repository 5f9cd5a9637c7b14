/*
 * Shows the page's observations once a carousel item appears: several go into the carousel, and
 * exactly one goes into a separate single-item list, each sized from a description height plus a
 * per-platform offset.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.Model;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCObservationDetailPage : BCObservationDetailPageXaml
    {
        private async void CarouselView_ItemAppeared(System.Object sender, System.EventArgs e)
        {
            // Waits 100 ms before reading the bound observations.
            await Task.Delay(100);
            // A null page item or list makes both comparisons false, so nothing changes.
            if (BindingContext.ObservationPageItem?.ObservationItems?.Count > 1)
            {
                CarouselView.Carousel.ItemsSource = BindingContext.ObservationPageItem.ObservationItems;
                // With carouselDescriptionHeight 100, Android requests 437 and other platforms
                // 423.
                CarouselView.Carousel.HeightRequest = Device.RuntimePlatform == Device.Android ? carouselDescriptionHeight + 337 : carouselDescriptionHeight + 323;
            }
            else if (BindingContext.ObservationPageItem?.ObservationItems?.Count == 1)
            {
                SingleObservation.IsVisible = true;
                // The height cast needs the first child to be a Grid whose first child is a Frame.
                SingleObservation.ItemsSource = new List<ObservationBaseItem> { BindingContext.ObservationPageItem.ObservationItems[0] };
                ((Frame)((Grid)SingleObservation.Children[0]).Children[0]).HeightRequest =
                    Device.RuntimePlatform == Device.Android ? singleDescriptionHeight + 312 : singleDescriptionHeight + 318;
            }
        }
    }
}
