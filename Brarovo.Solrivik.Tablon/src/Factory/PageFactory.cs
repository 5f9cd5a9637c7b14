/*
 * Creates the advertisement details page with its view model already set as binding context. It
 * chooses an iOS-specific page and view model pair when running on iOS and the general pair
 * otherwise.
 */
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Factory
{
    public static class PageFactory
    {
        public static Page CreateAdvertisementDetailsPage(AdvertisementPage currentAdvertisementPage, 
            AdvertisementsPaging advertisementsPaging, 
            AdvertisementItem currentAdvertisement,
            IList<AdvertisementItem> advertisementsBasicLoad)
        {
            // Both branches pass the same four arguments, so a change to the view model
            // constructor has to be made in both view model classes.
            if (Device.RuntimePlatform == Device.iOS)
            {
                return new TBAdvertisementDetailsPageForiOS()
                {
                    BindingContext = new TBAdvertisementDetailsViewModelForiOS(currentAdvertisementPage, 
                                                                            advertisementsPaging, 
                                                                            currentAdvertisement, 
                                                                            advertisementsBasicLoad)
                };
            };

            // Every platform other than iOS gets the general page.
            return new TBAdvertisementDetailsPage()
            {
                BindingContext = new TBAdvertisementDetailsViewModel(currentAdvertisementPage, 
                                                                    advertisementsPaging, 
                                                                    currentAdvertisement, 
                                                                    advertisementsBasicLoad)
            };
        }
    }
}
