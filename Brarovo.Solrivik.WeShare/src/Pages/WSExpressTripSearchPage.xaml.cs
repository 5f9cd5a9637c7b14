/*
 * Code-behind for a Xamarin.Forms trip search page with two autocomplete place bars, origin and
 * destination, each with a suggestion list inside a grid. Suggestions arrive through the
 * PlacesRetrieved handlers, and typing goes through the TextChanged handlers, which clear the view
 * model's chosen place. Tapping a suggestion resolves it through Places.GetPlace and writes the
 * place and its address into the view model. On Android the page also sends resize messages and
 * hides or shows the root menu around focus and keyboard changes.
 */
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSExpressTripSearchPage : WSExpressTripSearchPageXaml
    {
        /// <summary>
        /// Set after an origin suggestion is resolved. While set, TextChanged keeps OriginPlace,
        /// and the next Origin_Handle_PlacesRetrieved call drops its result, clears this flag and
        /// hides the grid.
        /// </summary>
        private Boolean originSelected;
        /// <summary>
        /// Destination counterpart of originSelected, cleared by the next
        /// Destiny_Handle_PlacesRetrieved call.
        /// </summary>
        private Boolean destinySelected;

        #region Constructor

        public WSExpressTripSearchPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Life cycle

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // Runs only on the first appearance, so returning to the page does not look up the
            // origin location again. The task is not awaited, so appearance does not wait for it.
            BindingContext.GetLocationAsync("Origin").ConfigureAwait(false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            WSRootPage.ShowMenu();
            // Reapplied on every appearance, with Home as the only navigation action and the page
            // title as the bar title.
            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Home, WeShareNavigationBar.NavigationAction.None, WeShareNavigationBar.NavigationAction.None) { Title = this.Title });
            // Flag for resizing page.
            if (Device.RuntimePlatform == "Android")
            {
                // Paired with the false message in OnDisappearing, so any change here must be
                // undone there.
                MessagingCenter.Instance.Send<Application, Boolean>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Flag for resizing page.
            if (Device.RuntimePlatform == "Android")
            {
                MessagingCenter.Instance.Send<Application, Boolean>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (Device.RuntimePlatform == "Android" && keyboardStatus == KeyboardStatus.Opened)
            {
                // On Android the menu comes back whenever the keyboard opens, even though
                // OnEntryFocused hid it. The call is queued on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    WSRootPage.ShowMenu();
                });
            }
        }

        #endregion

        #region Private methods

        private async void OnEntryFocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
            {
                WSRootPage.HideMenu();
            }

            // The cast assumes this handler is attached only to PlacesBar controls.
            await AdjustScrollToFocusedControlAsync((PlacesBar)sender);
        }

        private async Task AdjustScrollToFocusedControlAsync(PlacesBar placesBar)
        {
            // The offset is 210 for either bar. It becomes 410 only for the destination bar while
            // the origin suggestions are showing. For example, focusing destination with the
            // origin list open scrolls to y = 410.
            double scrollY = 210;
            if (placesBar == destinyPlaceBar && originGrid.IsVisible)
            {
                scrollY = 410;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                await MainScrollView.ScrollToAsync(0, scrollY, true);
            }
            else
            {
                // On other platforms the scroll is queued and waits 100 ms. This method returns
                // before that scroll runs, because the lambda is not awaited.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(100);
                    await MainScrollView.ScrollToAsync(0, scrollY, true);
                });
            }
        }

        #endregion

        #region Origin event handlers

        private void Origin_Handle_PlacesRetrieved(Object sender, AutoCompleteResult result)
        {
            // A flag set by Origin_ItemSelected means this result belongs to the selection itself,
            // so it is discarded once.
            if (originSelected)
            {
                originSelected = false;
                originGrid.IsVisible = false;
                return;
            }

            originListView.FlowItemsSource = result.AutoCompletePlaces;
            // The list source is always replaced, but the grid shows only when there is at least
            // one result and the bar still has focus. Results that arrive after focus has moved
            // stay hidden.
            if (result.AutoCompletePlaces != null && result.AutoCompletePlaces.Count > 0 && ((sender as PlacesBar).IsFocused))
            {
                originGrid.IsVisible = true;
            }
            else
            {
                originGrid.IsVisible = false;
            }
        }

        private void Origin_Handle_TextChanged(Object sender, TextChangedEventArgs e)
        {
            WSExpressTripSearchViewModel wsExpressTripSearchViewModel = (sender as PlacesBar)?.BindingContext as WSExpressTripSearchViewModel;

            if (!originSelected)
            {
                // IsSetCurrentLocation works once: one text change consumes it instead of clearing
                // OriginPlace. Any other edit drops the resolved place, so a place stays set only
                // alongside the text it came with.
                if (!wsExpressTripSearchViewModel.IsSetCurrentLocation)
                {
                    wsExpressTripSearchViewModel.OriginPlace = null;
                }
                else
                {
                    wsExpressTripSearchViewModel.IsSetCurrentLocation = false;
                }

                // Empty text hides the suggestions, whatever results arrive later.
                if (String.IsNullOrEmpty(e.NewTextValue))
                {
                    originGrid.IsVisible = false;
                }
            }
        }

        #endregion

        #region Destiny event handers

        private void Destiny_Handle_PlacesRetrieved(Object sender, AutoCompleteResult result)
        {
            // Unlike the origin handler, this does not touch the grid, which Destiny_ItemSelected
            // already hid.
            if (destinySelected)
            {
                destinySelected = false;
                return;
            }

            destinyListView.FlowItemsSource = result.AutoCompletePlaces;
            if (result.AutoCompletePlaces != null && result.AutoCompletePlaces.Count > 0 && ((sender as PlacesBar).IsFocused))
            {
                destinyGrid.IsVisible = true;
            }
            else
            {
                destinyGrid.IsVisible = false;
            }
        }

        /// <summary>
        /// Same rules as Origin_Handle_TextChanged, applied to DestinyPlace and destinySelected.
        /// </summary>
        private void Destiny_Handle_TextChanged(Object sender, TextChangedEventArgs e)
        {
            WSExpressTripSearchViewModel wsExpressTripSearchViewModel = (sender as PlacesBar)?.BindingContext as WSExpressTripSearchViewModel;

            if (!destinySelected)
            {
                if (!wsExpressTripSearchViewModel.IsSetCurrentLocation)
                {
                    wsExpressTripSearchViewModel.DestinyPlace = null;
                }
                else
                {
                    wsExpressTripSearchViewModel.IsSetCurrentLocation = false;
                }

                if (String.IsNullOrEmpty(e.NewTextValue))
                {
                    destinyGrid.IsVisible = false;
                }
            }
        }

        #endregion

        #region Origin event listeners

        private async void Origin_ItemSelected(Object sender, ItemTappedEventArgs e)
        {
            // Taps that carry no item are ignored.
            if (e.Item == null)
            {
                return;
            }

            AutoCompletePrediction prediction = (AutoCompletePrediction) e.Item;
            // Clears the row selection so the list shows no highlighted row.
            originListView.SelectedItem = null;
            // A null place leaves the view model unchanged and the suggestion grid open.
            Place place = await Places.GetPlace(prediction.Place_ID, null);

            if (place != null)
            {
                WSExpressTripSearchViewModel viewModel = (sender as ListView).BindingContext as WSExpressTripSearchViewModel;
                if (viewModel != null)
                {
                    // The flag is set before the view model changes, so any TextChanged or
                    // PlacesRetrieved call that follows sees it.
                    originSelected = true;
                    viewModel.OriginPlace = place;
                    viewModel.OriginSearchText = prediction.FullAddress;
                    originGrid.IsVisible = false;
                }
            }
        }

        #endregion

        #region Destiny event listeners

        private async void Destiny_ItemSelected(Object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var prediction = (AutoCompletePrediction)e.Item;
            destinyListView.SelectedItem = null;
            // Same resolution as Origin_ItemSelected; a null place changes nothing.
            Place place = await Places.GetPlace(prediction.Place_ID, null);

            if (place != null)
            {
                WSExpressTripSearchViewModel viewModel = (sender as ListView).BindingContext as WSExpressTripSearchViewModel;
                if (viewModel != null)
                {
                    // Set before DestinySearchText changes, for the same reason as originSelected.
                    destinySelected = true;
                    viewModel.DestinyPlace = place;
                    viewModel.DestinySearchText = prediction.FullAddress;
                    destinyGrid.IsVisible = false;
                }
            }
        }

        #endregion
    }
}
