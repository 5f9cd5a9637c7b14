/*
 * Runs the map page's appearance steps: it records this page's site value, hides the slide-up menu
 * and, on Android, briefly changes the selected place's name. On leaving, it shows the menu again
 * unless a place-detail navigation is pending.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class TravelInMapPage : TravelInMapPageXaml
    {

        public TravelInMapPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FixPlaceNameRepainted();
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.TravelInValue;
            RootPage.Instance().HideSlideUpMenu(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A null context also brings the menu back; only a pending detail navigation keeps it
            // hidden.
            if (BindingContext == null || !BindingContext.NavigateToTravelinPlaceDetail)
            {
                RootPage.Instance().ShowSlideUpMenu();
            }
        }

        private void FixPlaceNameRepainted()
        {
            TravelInPlaceItem travelinPlaceItem = BindingContext?.SelectedTravelInPlaceItem;
            if (Device.RuntimePlatform == Device.Android)
            {
                if (!string.IsNullOrEmpty(travelinPlaceItem?.Name))
                {
                    var placeName = travelinPlaceItem.Name;
                    // Name is changed twice, for example "Oslo" to "Oslo " and back to "Oslo" in a
                    // later main-thread call.
                    travelinPlaceItem.Name = travelinPlaceItem.Name + " ";
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        travelinPlaceItem.Name = placeName;
                    });
                }
            }
        }
    }
}
