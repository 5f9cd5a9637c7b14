/*
 * Relays trip selections made in a popup to this map page's binding context. While the page is
 * visible, it listens for "trip_selected" messages from WSExpressTripPopupViewModel and passes
 * each ShareCarItem to OnItemChecked, then stops listening when the page disappears.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.ViewModels;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public partial class WSExpressTripResultsMapPage : WSExpressTripResultsMapPageXaml
	{
        public WSExpressTripResultsMapPage () {
			InitializeComponent ();
		}
        protected override void OnAppearing() {
            base.OnAppearing();
            // Sets up the navigation bar each time the page appears: only a Back action, titled
            // with this page's Title.
            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Back,
                                                                                                                                            WeShareNavigationBar.NavigationAction.None,
                                                                                                                                            WeShareNavigationBar.NavigationAction.None) { Title = Title });          

            MessagingCenter.Subscribe<WSExpressTripPopupViewModel, ShareCarItem>(this, "trip_selected", OnCheckItem);           
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscribe in OnAppearing, so each appearance holds one subscription
            // and a hidden page gets no selections.
            MessagingCenter.Unsubscribe<WSExpressTripPopupViewModel, ShareCarItem>(this, "trip_selected");
        }
        private void OnCheckItem(WSExpressTripPopupViewModel sender, ShareCarItem item)
        {
            BindingContext.OnItemChecked(item);
        }
    }
}
