/*
 * Places one unlabelled pin at the latitude and longitude from the bound view model and centres
 * the map on it each time the page appears. The pins are cleared first, and a half-second timer
 * then zooms to a 60-metre radius around the pin. The left icon of the custom navigation bar pops
 * the page.
 */
using System;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Maps;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.Tablon.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBMapPage : TBMapPageXaml
    {
        public TBMapPage()
        {
            InitializeComponent();
            
            // The platform bar is hidden so the page's own NavigationBar, wired below, gives the
            // back action.
            NavigationPage.SetHasNavigationBar(this, false);

            NavigationBar.OnLeftIconClicked += (sender, e) => OnBackButtonTapped(sender, e);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            UpdateMapWithPosition(new Position(BindingContext.Latitude, BindingContext.Longitude));
        }

        private void UpdateMapWithPosition(Position position)
        {
            // Clearing first keeps a single pin when the page appears again, such as on returning
            // to it.
            AddressMap.Pins.Clear();

            AddressMap.Pins.Add(new Pin
                                {
                                    Position = position,
                                    Label    = ""
                                });


            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                                                              {
                                                                  AddressMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                                                                      position, Distance.FromMeters(60)));

                                                                  // Returning false stops the timer, so the map moves
                                                                  // only once.
                                                                  return false;
                                                              });
        }

        private async void OnBackButtonTapped(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }

    ///Auxiliar use to force XamlG layer
    public class TBMapPageXaml : ModelBoundContentPage<TBMapViewModel>
    {
    }
}
