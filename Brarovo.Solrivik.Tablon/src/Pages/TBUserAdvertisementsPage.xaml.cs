/*
 * Lists the user's own advertisements and passes user actions to the view model. Tapping a row
 * clears the selection, checks location permissions and opens the form page for that
 * advertisement's id. Tapping a row's images finds the advertisement by the image's ClassId, then
 * either marks the deal done or asks before deleting. The itemSelected field carries the chosen
 * advertisement from the tap handler to the popup callback. Reaching the last item asks the view
 * model to load more results.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Utils;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBUserAdvertisementsPage : TBUserAdvertisementsPageXaml
    {
        /// <summary>
        /// Set by the done-deal and remove handlers and read later by PopupAction; it is null when
        /// the sender is not an Image or no id matches.
        /// </summary>
        AdvertisementItem itemSelected;
        #region Constructors

        public TBUserAdvertisementsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The system bar is hidden on the line above, so the custom bar's left icon provides
            // back navigation.
            NavigationBar.OnLeftIconClicked += (sender, e) => OnBackwardTap(sender, e);
        }

        #endregion

        #region Overrides

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // The view model is initialized here rather than in OnAppearing, so returning from the
            // form page does not call Initialize again.
            BindingContext.Initialize();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            AdsListView.OnDisappearing();
        }

        #endregion

        #region Private Methods

        async Task ConfirmRemoveAdvertisement()
        {
            // PopupAction is the confirming callback; it removes whatever itemSelected holds when
            // the user confirms.
            await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.tda_pantalla_myAdvertisements_deleteInfo,
            TextResources.tda_generic_confirm_yes, TextResources.tda_generic_confirm_no, PopupAction, null, TypePopupEnum.WARNING);
        }

        #endregion

        #region Events

        void PopupAction(object sender, EventArgs e)
        {
            // The removal task is started but not awaited, so this handler returns at once.
            BindingContext.AdvertisementRemoveAsync(itemSelected).ConfigureAwait(false);
        }

        AdvertisementItem FindAdvertisement(string id)
        {
            // Returns null when no loaded advertisement has this id.
            return BindingContext.AdvertisementItems.FirstOrDefault(x => x.Id == id);
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Item is a group collection here; paging starts only when that group's last element
            // is the same object as the last loaded advertisement.
            if (e.Item is System.Collections.ObjectModel.ObservableCollection<object>
                        && BindingContext.AdvertisementItems !=  null
                        && System.Linq.Enumerable.Last((System.Collections.ObjectModel.ObservableCollection<object>)e.Item) ==
                        BindingContext.AdvertisementItems.Last())
            {
                OnLastItemAppearing(this, BindingContext.AdvertisementItems.Last()).ConfigureAwait(false);
            }
        }

        async Task OnLastItemAppearing(object sender, AdvertisementItem item)
        {
            await BindingContext.LoadMoreResultsAdvertisementsAsync();
        }

        async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            AdvertisementItem selectedItems = ((ListView)sender).SelectedItem as AdvertisementItem;

            // Clearing SelectedItem lets the same row be tapped again; it raises this event once
            // more with null, which this check ignores.
            if (selectedItems != null)
            {
                ((ListView)sender).SelectedItem = null;

                // The permission result decides whether the form page shows a map.
                var permissions = await BindingContext.CheckLocationPermissions();

                await Navigation.PushAsync(new TBAdvertisementFormPage
                {
                    BindingContext = new TBAdvertisementFormViewModel
                    {
                        ShowMap = permissions,
                        AdvertisementId = selectedItems.Id
                    }
                });
            }
        }

        void OnDoneDeal(object sender, EventArgs e)
        {
            if (e == null)
            {
                return;
            }
            Image image = sender as Image;
            // The image's ClassId is used as the advertisement id.
            itemSelected = image != null ? FindAdvertisement(image.ClassId) : null;
            BindingContext.AdvertisementDoneDealAsync(itemSelected).ConfigureAwait(false);
        }

        void OnRemoveAdvertisement(object sender, EventArgs e)
        {
            if (e == null)
            {
                return;
            }
            Image image = sender as Image;
            itemSelected = image != null ? FindAdvertisement(image.ClassId) : null;
            ConfirmRemoveAdvertisement().ConfigureAwait(false);
        }

        async void OnBackwardTap(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        #endregion
    }
}
