/*
 * Drives the origin place search and the Android keyboard handling for this page. Typing in a
 * PlacesBar raises TextChanged and PlacesRetrieved, and the results fill originListView inside
 * originGrid. Tapping a prediction fetches the full place through Places.GetPlace and stores it on
 * the view model. The originSelected flag links the three origin handlers: while it is set,
 * TextChanged leaves OriginPlace alone, and the next PlacesRetrieved only hides the list and
 * clears the flag. On Android, focus hides the side menu and scrolls the page, and the menu comes
 * back when the keyboard closes.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSShareActivityPage : WSShareActivityPageXaml
    {
        #region Atributos

        /// <summary>
        /// Set only in Origin_ItemSelected and cleared only in Origin_Handle_PlacesRetrieved.
        /// </summary>
        private bool originSelected = false;

        #endregion

        #region Propiedades

        /// <summary>
        /// For example, a screen width of 400 gives a cell width of 260.
        /// </summary>
        public double SubcategoriesCellWidth => Globals.ScreenWidth * 0.65;
        /// <summary>
        /// The height is derived from the cell width by the template, so both change together with
        /// the screen width.
        /// </summary>
        public GridLength SubcategoriesCellHeight => ContentViews.SubcategoryActivityResultTemplate.CalculateHeight(SubcategoriesCellWidth);

        #endregion

        #region Constructor

        public WSShareActivityPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Muestro el menu lateral y configuro la NavigationBar
            WSRootPage.ShowMenu();
            WSRootPage.ConfigureNavigationBarActions(this.BindingContext.Navigation, new ContentViews.NavigationBarConfiguration(ContentViews.WeShareNavigationBar.NavigationAction.Home, ContentViews.WeShareNavigationBar.NavigationAction.None, ContentViews.WeShareNavigationBar.NavigationAction.None) { Title = this.Title });

            // Para evitar que el teclado cierre la pagina en Android, establezco su redimensionado
            if (Device.RuntimePlatform == Device.Android)
            {
                // This message is paired with the false message in OnDisappearing, so the resize
                // behaviour only holds while this page is shown.
                MessagingCenter.Instance.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            }
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // The task is discarded, so appearing does not wait for the origin location to be
            // fetched.
            _ = this.BindingContext.GetLocationAsync("Origin").ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Para que el teclado no cierre la pagina, reestablezco su comportamiento
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Instance.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)
            {
                // This restores the menu that OnEntryFocused hid. It is posted to the main thread
                // because the keyboard event may arrive on another thread.
                Device.BeginInvokeOnMainThread(() => WSRootPage.ShowMenu());
            }
        }

        #endregion

        #region Manejadores de Eventos

        async void OnEntryFocused(object sender, FocusEventArgs e)
        {
            // Ocultamos el menu para poder desplazar el campo de texto en la parte superior de la pantalla
            if (Device.RuntimePlatform == Device.Android)
            {
                WSRootPage.HideMenu();
            }

            // Desplazamos el campo de texto a la parte superior de la pantalla
            await AdjustScrollToFocusedControlAsync((PlacesBar)sender);
        }

        async System.Threading.Tasks.Task AdjustScrollToFocusedControlAsync(PlacesBar placesBar)
        {
            // The offset is fixed and does not depend on which field has focus.
            double scrollY = 250; // Para mostrar el campo en la parte superior de la pantalla

            if (Device.RuntimePlatform == Device.Android)
            {
                await MainScrollView.ScrollToAsync(0, scrollY, true);
            }
            else
            {
                // On iOS the scroll is posted and not awaited, so the returned task completes
                // before the scroll runs.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Para poder desplazar correctamente en iOS, se debe lanzar sobre el Thread principal en un metodo asincrono y aplicar un pequeño delay
                    await System.Threading.Tasks.Task.Delay(100);
                    await MainScrollView.ScrollToAsync(0, scrollY, true);
                });
            }
        }

        #region Origin

        private void Origin_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
            // A selection sets the flag, so the next result set is ignored, the list is hidden and
            // the flag is cleared.
            if (originSelected)
            {
                originSelected = false;
                originGrid.IsVisible = false;
            }
            else
            {
                originListView.FlowItemsSource = result.AutoCompletePlaces;
                // Short-circuiting means IsFocused is read only when there is at least one result.
                // A null or empty result, or an unfocused bar, hides the list.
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

        private void Origin_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            var pageViewModel = (sender as PlacesBar)?.BindingContext as ViewModels.WSShareActivityViewModel;

            if (originSelected == false)
            {
                // After the current location has been set, one text change consumes the
                // IsSetCurrentLocation flag instead of clearing OriginPlace.
                if (pageViewModel.IsSetCurrentLocation == false)
                {
                    pageViewModel.OriginPlace = null;
                }
                else
                {
                    pageViewModel.IsSetCurrentLocation = false;
                }

                // Clearing the text hides the suggestions without waiting for a new result set.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    originGrid.IsVisible = false;
                }
            }
        }

        private async void Origin_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            var prediction = (AutoCompletePrediction)e.Item;

            // The list selection is reset before the await, whether or not the place lookup
            // succeeds.
            originListView.SelectedItem = null;

            Place place = await Places.GetPlace(prediction.Place_ID);

            // If the place is null, nothing changes: the list stays visible and the flag stays
            // unset.
            if (place != null)
            {
                var parent = (sender as ListView).BindingContext as ViewModels.WSShareActivityViewModel;

                if (parent != null)
                {
                    // The flag is set before OriginSearchText is written, so any text change that
                    // follows sees it and keeps OriginPlace.
                    originSelected = true;
                    parent.OriginPlace = place;
                    parent.OriginSearchText = prediction.FullAddress;
                    originGrid.IsVisible = false;
                }
            }
        }

        #endregion

        #endregion
    }
}
