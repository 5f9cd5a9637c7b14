/*
 * Drives a form for picking a ride's origin and destination, where each place bar shows
 * autocomplete suggestions in a grid that opens only when results exist and the bar has focus.
 * Typing clears the chosen place in the view model, and tapping a suggestion looks up the place
 * and stores it with its full address. The originSelected and destinySelected flags link a pick to
 * the text and results events that follow it, so the picked place survives those events. On
 * Android the page also hides the menu while typing, shows it again when the keyboard closes, and
 * sends a resize message while the page is visible.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSShareCarPage : WSShareCarPageXaml
    {
        /// <summary>
        /// Set by Origin_ItemSelected. While it is true, origin text changes keep OriginPlace. The
        /// next origin results event clears it and hides the origin grid instead of filling it.
        /// </summary>
        private bool originSelected;
        /// <summary>
        /// The destination counterpart of originSelected. When its results handler clears it, the
        /// destination grid's visibility is left as it was.
        /// </summary>
        private bool destinySelected;

        public WSShareCarPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            WSRootPage.ShowMenu();
            // Only a Back action is configured, and the bar takes this page's title.
            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, new ContentViews.NavigationBarConfiguration(ContentViews.WeShareNavigationBar.NavigationAction.Back,
                                                                                                                           ContentViews.WeShareNavigationBar.NavigationAction.None,
                                                                                                                           ContentViews.WeShareNavigationBar.NavigationAction.None) { Title = Title });

            if (Device.RuntimePlatform == Device.Android)
            {
                // The value true is sent here and false is sent in OnDisappearing, so the flag
                // holds only while the page is visible.
                MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            }
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // The origin location request is started but not awaited, so the page finishes
            // appearing before the request completes.
            BindingContext.GetLocationAsync("Origin").ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)
            {
                // Shows the menu again after OnEntryFocused hid it, run on the UI thread.
                Device.BeginInvokeOnMainThread(WSRootPage.ShowMenu);
            }
        }

        async void OnEntryFocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                WSRootPage.HideMenu();
            }

            // The sender is cast to PlacesBar, so this handler must only be wired to place bars.
            await AdjustScrollToFocusedControlAsync((PlacesBar)sender);
        }

        async Task AdjustScrollToFocusedControlAsync(PlacesBar placesBar)
        {
            // The destination bar uses 450 while the origin suggestion grid is showing; every
            // other case uses 250.
            var scrollY = 250.0;

            if (placesBar == destinyPlaceBar && originGrid.IsVisible)
            {
                scrollY = 450.0;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                await MainScrollView.ScrollToAsync(0, scrollY, true);
            }
            else
            {
                // Off Android, the scroll is queued on the main thread after a 100 ms delay, and
                // the caller's await does not wait for it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(100);
                    await MainScrollView.ScrollToAsync(0, scrollY, true);
                });
            }
        }

        void Origin_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
            // This results event follows a pick, so the flag is consumed and the list stays
            // closed.
            if (originSelected)
            {
                originSelected = false;
                originGrid.IsVisible = false;

                return;
            }

            // The result list is assigned even when it is null or empty, which clears any old
            // suggestions.
            originListView.FlowItemsSource = result.AutoCompletePlaces;

            if (result.AutoCompletePlaces != null &&
                result.AutoCompletePlaces.Count > 0 &&
                (sender as PlacesBar).IsFocused)
            {
                originGrid.IsVisible = true;
            }
            else
            {
                originGrid.IsVisible = false;
            }
        }

        void Origin_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            var shareCarViewModel = (sender as PlacesBar)?.BindingContext as WSShareCarViewModel;

            if (!originSelected)
            {
                // A text change that comes right after the current location was set only resets
                // IsSetCurrentLocation. It does not discard OriginPlace.
                if (!shareCarViewModel.IsSetCurrentLocation)
                {
                    shareCarViewModel.OriginPlace = null;
                }
                else
                {
                    shareCarViewModel.IsSetCurrentLocation = false;
                }
                
                // Emptying the text closes the list without waiting for a results event.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    originGrid.IsVisible = false;
                }
            }
        }

        void Destiny_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
            if (destinySelected)
            {
                // The flag is consumed, but the destination grid stays as it is, unlike the origin
                // handler.
                destinySelected = false;

                return;
            }

            destinyListView.FlowItemsSource = result.AutoCompletePlaces;

            if (result.AutoCompletePlaces != null &&
                result.AutoCompletePlaces.Count > 0 &&
                (sender as PlacesBar).IsFocused)
            {
                destinyGrid.IsVisible = true;
            }
            else
            {
                destinyGrid.IsVisible = false;
            }
        }

        void Destiny_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            var shareCarViewModel = (sender as PlacesBar)?.BindingContext as WSShareCarViewModel;

            if (!destinySelected)
            {
                if (!shareCarViewModel.IsSetCurrentLocation)
                {
                    shareCarViewModel.DestinyPlace = null;
                }
                else
                {
                    shareCarViewModel.IsSetCurrentLocation = false;
                }
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    destinyGrid.IsVisible = false;
                }
            }
        }

        async void Origin_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var prediction = (AutoCompletePrediction)e.Item;
            var listView = sender as ListView;

            // Resets the highlighted row.
            originListView.SelectedItem = null;

            // If the lookup returns null, or the list's context is not the view model, nothing is
            // stored and the suggestion grid stays open.
            var place = await Places.GetPlace(prediction.Place_ID);

            if (place != null &&
                listView.BindingContext is WSShareCarViewModel shareCarViewModel)
            {
                // The flag is set before OriginSearchText is written, so any text change that
                // write causes does not null the OriginPlace set beside it.
                originSelected = true;
                shareCarViewModel.OriginPlace = place;
                shareCarViewModel.OriginSearchText = prediction.FullAddress;
                originGrid.IsVisible = false;
            }
        }

        async void Destiny_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var prediction = (AutoCompletePrediction)e.Item;
            var listView = sender as ListView;

            destinyListView.SelectedItem = null;

            var place = await Places.GetPlace(prediction.Place_ID);

            if (place != null &&
                listView.BindingContext is WSShareCarViewModel shareCarViewModel)
            {
                // Set before DestinySearchText is written for the same reason as in
                // Origin_ItemSelected.
                destinySelected = true;
                shareCarViewModel.DestinyPlace = place;
                shareCarViewModel.DestinySearchText = prediction.FullAddress;
                destinyGrid.IsVisible = false;
            }
        }
    }
}
