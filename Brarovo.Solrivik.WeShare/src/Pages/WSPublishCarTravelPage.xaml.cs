/*
 * Code-behind for a page that publishes a car trip: two place search bars (origin and destiny)
 * each feed an autocomplete list, and four contact inputs are gathered for validation. Typing in a
 * bar clears the view model's chosen place unless the change comes from the current location or
 * loaded data, and each PlacesRetrieved event shows or hides that bar's result grid. Tapping a
 * prediction fetches the full Place, raises the originSelected or destinySelected flag and writes
 * the place and address into the view model. On Android the page also sends a resize message and
 * hides or shows the menu as the keyboard comes and goes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Behaviors;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSPublishCarTravelPage : WSPublishCarTravelPageXaml
    {
        public WSPublishCarTravelPage()
        {
            InitializeComponent();
            originListView.FlowColumnTemplate = CreateOriginPlaceTemplate();
            destinyListView.FlowColumnTemplate = CreateDestinyPlaceTemplate();

            // The email and phone entries each get a validator whose Inputs list holds the other
            // entry, matching the error text that asks for either an email or a phone.
            ContactEmailEntry.Behaviors.Add(new RequiredMultipleValidatorBehavior
            {
                ErrorMessage = TextResources.generic_validation_error_requiredEmailOrPhone,
                Inputs = new List<ContentViews.WSAbstractInput>{ ContactTelephoneEntry }
            });

            ContactTelephoneEntry.Behaviors.Add(new RequiredMultipleValidatorBehavior
            {
                ErrorMessage = TextResources.generic_validation_error_requiredEmailOrPhone,
                Inputs = new List<ContentViews.WSAbstractInput> { ContactEmailEntry }
            });

            // Exposes the four contact inputs as one list; the email and phone entries keep the
            // cross-validators attached above.
            InputList = new List<ContentViews.WSAbstractInput>
            {
                ContactNameEntry,
                ContactSurnameEntry,
                ContactEmailEntry,
                ContactTelephoneEntry
            };
        }

        public IList<ContentViews.WSAbstractInput> InputList { get; set; }

        /// <summary>
        /// Set when a prediction is tapped and cleared by the next PlacesRetrieved for that bar;
        /// while set, that bar's TextChanged handler does nothing.
        /// </summary>
        bool originSelected;
        bool destinySelected;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            WSRootPage.ConfigureNavigationBarActions(Navigation, new ContentViews.NavigationBarConfiguration(ContentViews.WeShareNavigationBar.NavigationAction.Back, ContentViews.WeShareNavigationBar.NavigationAction.None, ContentViews.WeShareNavigationBar.NavigationAction.None)
            {
                Title = Title
            });            

            if (Device.RuntimePlatform == Device.Android)
            {
                // Sent with true here and with false in OnDisappearing, so the two sends must stay
                // paired.
                MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // Undoes the HideMenu call in OnEntryFocused once the Android keyboard starts closing;
            // the call runs on the main thread.
            if (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closing)
            {
                Device.BeginInvokeOnMainThread(WSRootPage.ShowMenu);
            }
        }

        private async void OnEntryFocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                WSRootPage.HideMenu();
            }

            if (sender is PlacesBar placesBar)
            {
                await AdjustScrollToFocusedControlAsync(placesBar);
            }
        }

        private async Task AdjustScrollToFocusedControlAsync(PlacesBar placesBar)
        {
            // Scroll offset that brings the focused bar near the top: 175 by default, or 375 for
            // the destiny bar while the origin result grid is open above it.
            double scrollY = 175.00;

            if (placesBar == destinyPlaceBar && originGrid.IsVisible)
            {
                scrollY = 375.00;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                await MainScrollView.ScrollToAsync(0.00, scrollY, true);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // On IOS, we need a delay, otherwise the animation doesn't work correctly
                    await Task.Delay(100);
                    await MainScrollView.ScrollToAsync(0.00, scrollY, true);
                });
            }
        }

        private void Origin_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
            // The first result set after an origin selection is dropped: the flag is cleared and
            // the grid is hidden.
            if (originSelected)
            {
                originSelected = false;
                originGrid.IsVisible = false;
                return;
            }

            originListView.FlowItemsSource = result.AutoCompletePlaces;

            // The list source is always replaced, but the grid opens only for a non-empty result
            // while the bar still has focus; null or empty results close it.
            if (result.AutoCompletePlaces != null && result.AutoCompletePlaces.Count > 0 && (sender as PlacesBar).IsFocused)
            {
                originGrid.IsVisible = true;
            }
            else
            {
                originGrid.IsVisible = false;
            }
        }

        private void Origin_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            WSPublishCarTravelViewModel vm = (sender as PlacesBar)?.BindingContext as WSPublishCarTravelViewModel;

            if (!originSelected)
            {
                // The checks run in order. A current-location update is consumed first. Otherwise,
                // typing clears OriginPlace unless origin data is being loaded, in which case only
                // that flag is cleared. So after a load, the first text change keeps the place and
                // the next one nulls it.
                if (vm.IsSetCurrentLocation)
                {
                    vm.IsSetCurrentLocation = false;
                }
                else if (!vm.IsLoadOriginData)
                {
                    vm.OriginPlace = null;
                }
                else
                {
                    vm.IsLoadOriginData = false;
                }

	            // Closes the result grid when the text is emptied or the bar has lost focus.
	            if (string.IsNullOrEmpty(e.NewTextValue) || !(sender as PlacesBar).IsFocused)
	            {
		            originGrid.IsVisible = false;
	            }
            }
        }

        private void Destiny_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
            // Unlike the origin handler, this only clears the flag and leaves the grid as
            // Destiny_ItemSelected set it.
            if (destinySelected)
            {
                destinySelected = false;
                return;
            }

            destinyListView.FlowItemsSource = result.AutoCompletePlaces;

            if (result.AutoCompletePlaces != null && result.AutoCompletePlaces.Count > 0 && (sender as PlacesBar).IsFocused)
            {
                destinyGrid.IsVisible = true;
            }
            else
            {
                destinyGrid.IsVisible = false;
            }
        }

        private void Destiny_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            WSPublishCarTravelViewModel vm = (sender as PlacesBar)?.BindingContext as WSPublishCarTravelViewModel;

            // Same order of checks as Origin_Handle_TextChanged, using the destiny flags and
            // DestinyPlace.
            if (!destinySelected)
            {
                if (vm.IsSetCurrentLocation)
                {
                    vm.IsSetCurrentLocation = false;
                }
                else if (!vm.IsLoadDestinyData)
                {
                    vm.DestinyPlace = null;
                }
                else
                {
                    vm.IsLoadDestinyData = false;
                }

	            if (string.IsNullOrEmpty(e.NewTextValue) || !(sender as PlacesBar).IsFocused)
	            {
                    destinyGrid.IsVisible = false;
                }
            }
        }

        private async void Origin_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            AutoCompletePrediction prediction = (AutoCompletePrediction)e.Item;

            originListView.SelectedItem = null;
            // Looks up the full place by the prediction's id; if it returns null, nothing changes
            // and the result list stays open.
            Place place = await Places.GetPlace(prediction.Place_ID);

            if (place != null)
            {
                if (((ListView)sender).BindingContext is WSPublishCarTravelViewModel vm)
                {
                    // The flag is raised before OriginSearchText is written, so any TextChanged
                    // raised by that write skips clearing OriginPlace.
                    originSelected = true;
                    vm.OriginPlace = place;
                    vm.OriginSearchText = prediction.FullAddress;
                    originGrid.IsVisible = false;
                }
            }
        }

        private async void Destiny_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            AutoCompletePrediction prediction = (AutoCompletePrediction)e.Item;

            destinyListView.SelectedItem = null;
            Place place = await Places.GetPlace(prediction.Place_ID);

            if (place != null)
            {
                if (((ListView)sender).BindingContext is WSPublishCarTravelViewModel vm)
                {
                    // Raised before DestinySearchText is written, for the same reason as in
                    // Origin_ItemSelected.
                    destinySelected = true;
                    vm.DestinyPlace = place;
                    vm.DestinySearchText = prediction.FullAddress;
                    destinyGrid.IsVisible = false;
                }
            }
        }
    }
}
