/*
 * Shows a city's travel page; each time it appears, it marks the travel section as the current
 * site value and, on Android, briefly changes and restores the city description so its label
 * redraws. When the page disappears it passes that event on to the articles list.
 */
using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class TravelInCityPage : TravelInCityPageXaml
    {
        public TravelInCityPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FixDescriptionRepainted();
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.TravelInValue;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The articles list gets no disappearing event of its own, so the page forwards it
            // here.
            ArticlesFlowListView.OnDisappearing();
        }

        private void FixDescriptionRepainted()
        {
            var cityItem = BindingContext.CityItem;

            if (Device.RuntimePlatform == "Android")
            {
                // A null city item or an empty description skips the trick, so nothing is changed.
                if (!string.IsNullOrEmpty(cityItem?.Description))
                {
                    var oldDescription = cityItem.Description;

                    cityItem.Description += " "; // andorid does not repaint the description label if the item appears again after scrolling

                    // The restore is queued on the main thread, so the changed text is applied
                    // before the original comes back, for example "Rome", then "Rome ", then
                    // "Rome".
                    Device.BeginInvokeOnMainThread(delegate { cityItem.Description = oldDescription; });
                }
            }
        }
    }
}
