/*
 * Lets the user set activity filters: an origin address chosen through place autocomplete,
 * category and language lists, and a distance range slider whose thumbs are labelled in
 * kilometres. Typing in the origin PlacesBar fills a popup grid with predictions. Tapping a
 * prediction fetches the full place, stores it and its address on the WSActivityFilterViewModel,
 * and sets originSelected, so that the next PlacesRetrieved event closes the grid instead of
 * showing results. On Android the root menu is hidden while an entry has focus and shown again
 * once the keyboard closes.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;

using Brarovo.Solrivik.WeShare.ViewModels;
using Brarovo.Solrivik.WeShare.ContentViews;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSActivityFilterPage : WSActivityFilterPageXaml
    {
        /// <summary>
        /// True from the moment a prediction is picked until the next PlacesRetrieved event; while
        /// it is set, text changes leave the view-model flags and the grid untouched.
        /// </summary>
        private bool originSelected;

        public WSActivityFilterPage()
        {
            InitializeComponent();
            originListView.FlowColumnTemplate = CreateAddressTemplate();
            CategoriesListView.FlowColumnTemplate = CreateCategoryTemplate();
            LanguagesListView.FlowColumnTemplate = CreateLanguageTemplate();

            DistanceRangeSlider.FormatLabel += FormaLabel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        string FormaLabel(Xamarin.RangeSlider.Common.Thumb thumb, float val)
        {
            // Keeps at most one decimal, so 12.34 becomes "12.3km" and 5.0 becomes "5km".
            return string.Format("{0:0.#}", val) + "km";
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // Pairs with the HideMenu call in OnEntryFocused, restoring the menu that was hidden
            // while the keyboard was open.
            if (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)
            {
                Device.BeginInvokeOnMainThread(WSRootPage.ShowMenu);
            }
        }

        async void OnEntryFocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                WSRootPage.HideMenu();
            }

            // Always scrolls to the fixed offset 250, whichever entry received focus.
            await AdjustScrollToFocusedControlAsync(250);
        }

        private async Task AdjustScrollToFocusedControlAsync(double distance)
        {
            double scrollY = distance;

            // Este tratamiento es distinto ya que el Focus en WP al crear la página no siempre 
            // realiza un tratamiento correcto
            if (Device.RuntimePlatform == Device.Android)
            {
                await MainScrollView.ScrollToAsync(0, scrollY, true);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => 
                    {
                        await Task.Delay(100);
                        await MainScrollView.ScrollToAsync(0, scrollY, true);
                    });
            }
        }

        void Origin_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
            if (originSelected)
            {
                // This retrieval comes right after a selection, so the flag is cleared and the
                // grid is hidden without showing the results.
                originSelected = false;
                originGrid.IsVisible = false;
            }
            else
            {
                originListView.FlowItemsSource = result.AutoCompletePlaces;

                // The grid opens only when there are predictions and the bar still has focus, so
                // results that arrive after focus has moved away stay hidden.
                if (result.AutoCompletePlaces != null && result.AutoCompletePlaces.Count > 0 && (sender as PlacesBar).IsFocused)
                {
                    originGrid.IsVisible = true;
                }
                else
                {
                    originGrid.IsVisible = false;
                }
            }
        }

        void Origin_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            WSActivityFilterViewModel context = (sender as PlacesBar)?.BindingContext as WSActivityFilterViewModel;

            if (!originSelected)
            {
                // En el caso de que sea la pre-carga de datos, y cambien el texto, no tiene que 
                // borrar los datos anteriores
                if (context.IsSetCurrentLocation)
                {
                    // Only one flag is cleared per text change, with IsSetCurrentLocation taking
                    // precedence; a later edit then clears IsLoadData.
                    context.IsSetCurrentLocation = false;
                }
                else if (context.IsLoadData)
                {
                    context.IsLoadData = false;
                }

                if (string.IsNullOrEmpty(e.NewTextValue) || !(sender as PlacesBar).IsFocused)
                {
                    // En el caso de que venga de setear el valor no tiene que mostrar el control
                    originGrid.IsVisible = false;
                }                
            }
        }

        async void Origin_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            AutoCompletePrediction prediction = (AutoCompletePrediction)e.Item;

            ((ListView)originListView).SelectedItem = null;

            // If no place comes back, the selection is ignored and the grid stays open.
            Place place = await Places.GetPlace(prediction.Place_ID, null);
            if (place != null)
            {
                WSActivityFilterViewModel activityFilterViewModel = (sender as Xamarin.Forms.ListView).BindingContext as WSActivityFilterViewModel;
                if (activityFilterViewModel != null)
                {
                    // The flag is set before the view-model properties are assigned, so the
                    // changes that follow are treated as a selection rather than as typing.
                    originSelected = true;
                    activityFilterViewModel.OriginPlace = place;
                    activityFilterViewModel.OriginSearchText = prediction.FullAddress;
                    
                    originGrid.IsVisible = false;
                }                
            }            
        }
    }
}
