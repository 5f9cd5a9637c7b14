/*
 * Shows express carpool search results as pins on a map centred on the trip origin, and sends seat
 * requests for them. The constructor stores the origin and paging data, then starts Init without
 * awaiting it. Init rebuilds the pin collection and the list of advertisement ids the user has
 * checked. Tapping a pin opens a detail popup, and OnItemChecked toggles ids in that list. The
 * request command sends one request per selected id or, when none is selected, one massive request
 * built from the search filter. IsBusy is shared by the popup and request paths, so only one runs
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Utils;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSExpressTripResultsMapViewModel : WSBaseViewModel
    {
        #region Constant

        public const string TRIP_SELECTED = "trip_selected";

        #endregion

        #region Members

        /// <summary>
        /// Bound pin collection; each pin carries its ShareCarItem so a tap can open that item's
        /// details.
        /// </summary>
        private ObservableCollection<ExtendedPin<ShareCarItem>> carResultsPlacePins;
        private Position centerPosition;
        /// <summary>
        /// Ids of the advertisements the user has picked; an empty list makes the request command
        /// fall back to the filter-based massive request.
        /// </summary>
        private List<string> advertisementIdsRequest;
        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private bool isAdvertisementSelected;
        private Place originPlace { get; set; }
        /// <summary>
        /// Supplies the search filter used for both kinds of request, including the number of seats
        /// asked for.
        /// </summary>
        private Service.Model.AdvertisementsPaging advertisementsPaging;
        #endregion

        #region Properties

        public ObservableCollection<ExtendedPin<ShareCarItem>> CarResultsPlacePins
        {
            get => carResultsPlacePins;
            set => SetProperty(ref carResultsPlacePins, value);
        }

        public Position CenterPosition
        {
            get => centerPosition;
            set => SetProperty(ref centerPosition, value);
        }

        public List<string> AdvertisementIdsRequest
        {
            get => advertisementIdsRequest;
            set => SetProperty(ref advertisementIdsRequest, value);
        }

        public bool IsAdvertisementSelected
        {
            get => isAdvertisementSelected;
            set => SetProperty(ref isAdvertisementSelected, value);
        }

        #endregion

        #region Commands

        public ICommand PlaceItemTappedCommand { get; }
        public ICommand OnRequestClickCommand { get; }

        #endregion

        #region Constructor

        public WSExpressTripResultsMapViewModel()
        {
            PlaceItemTappedCommand = new Command<ExtendedPin<ShareCarItem>>(PlaceItemTappedCommandHandler);
            OnRequestClickCommand = new Command(OnRequestClickCommandHandler);
        }

        public WSExpressTripResultsMapViewModel(Place origin, RangeEnabledObservableCollection<ShareCarItem> carResults, Service.Model.AdvertisementsPaging advertisementsPaging) : this()
        {
            originPlace = origin;
            this.advertisementsPaging = advertisementsPaging;
            // Init is started but not awaited, so the constructor returns before the pins exist;
            // the view gets the centre first and the pins only after the delay inside Init.
            Init(carResults).ConfigureAwait(false);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Init method
        /// </summary>
        /// <returns>The async.</returns>
        public async Task Init(RangeEnabledObservableCollection<ShareCarItem> carResults)
        {
            // A fresh list and pin collection on each call, so a repeated Init replaces earlier
            // results instead of appending to them.
            AdvertisementIdsRequest = new List<string>();
            CarResultsPlacePins = new ObservableCollection<ExtendedPin<ShareCarItem>>();
            CenterPosition = new Position((double)originPlace.Latitude, (double)originPlace.Longitude);
            // Esperamos a que el mapa cargue la posición correspondiente al origen, en caso contrario no se mostrarían los pins de resultado
            await Task.Delay(500);

            // Scale factor for Android markers. For example, a pixel height of 1920 over a screen
            // height of 640 gives 3, so the Android icon size is 50 × 3 = 150; other platforms use
            // a fixed 30.
            var adjustmentMarkerSize = Globals.ScreenHeightPx / Globals.ScreenHeight;

            foreach (var carResult in carResults)
            {
                // Checked items seed the selection and turn IsAdvertisementSelected on; it is
                // never cleared here, so it keeps its earlier value when no item is checked.
                if (carResult.IsChecked)
                {
                    AdvertisementIdsRequest.Add(carResult.AdvertisementId);
                    IsAdvertisementSelected = true;
                }
                else
                {
                    // The list starts empty, so removal only matters when an id checked earlier in
                    // the results appears again unchecked.
                    if(AdvertisementIdsRequest.Contains(carResult.AdvertisementId))
                        AdvertisementIdsRequest.Remove(carResult.AdvertisementId);
                }
                    
                // Coordinates arrive as "lat,lon" text, so "40.41,-3.70" places the pin at
                // latitude 40.41 and longitude -3.70. InvariantCulture keeps the dot as the
                // decimal separator on any device locale. A string with no comma makes the index
                // access throw.
                string[] originCoords = carResult.OriginCoordinates.Split(',');
                double lat = Double.Parse(originCoords[0], System.Globalization.CultureInfo.InvariantCulture);
                double lon = Double.Parse(originCoords[1], System.Globalization.CultureInfo.InvariantCulture);
                CarResultsPlacePins.Add(new ExtendedPin<ShareCarItem>(carResult)
                {
                    Position = new Position(lat, lon),
                    Image = "ic_marker_red",
                    HighlightImage = "ic_marker_red",
                    IconSize = ((Device.RuntimePlatform == "Android") ? 50 * adjustmentMarkerSize : 30)
                });

            }
        }

        /// <summary>
        /// Show info popup method
        /// </summary>
        /// <returns>The info popup async.</returns>
        private async Task ShowInfoPopup(ShareCarItem item)
        {
            // Taps are ignored while busy, so a second popup is not pushed while the first is
            // still opening; the finally resets the flag even when pushing fails.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var popup = new WSExpressTripPopupPage()
                {
                    BindingContext = new WSExpressTripPopupViewModel(item),
                };
                await Navigation.PushPopupAsync(popup);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task RequestClickAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // With no selected ids, this refreshes the service token and sends one request
                    // covering the results that match the stored filter.
                    if(AdvertisementIdsRequest == null || AdvertisementIdsRequest.Count < 1)
                    {
                        await advertisementService.CreateOrUpdateToken();
                        var result = await advertisementService.SendMassiveExpressRequest(advertisementsPaging.Filter, new ServiceConfiguration());
                        // A null service result is treated as failure and shows the error popup;
                        // any non-null result counts as success.
                        if ( result != null)
                        {
                            await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.weshare_request_successfull, popupType: TypePopupEnum.INFO, showCancelButton : false);
                        }
                        else
                        {
                            await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_error, popupType: TypePopupEnum.ERROR, showCancelButton: false);
                        }
                    }
                    else
                    {
                        // Builds one EXPRESS request per selected id, each asking for the filter's
                        // number of available vacancies.
                        List<Service.Model.AdvertisementRequest> reqs = new List<Service.Model.AdvertisementRequest>();
                        foreach(string add in AdvertisementIdsRequest)
                        {
                            reqs.Add(new Service.Model.AdvertisementRequest() { AdvertisementId = add, Type = "EXPRESS", NumberOfPeople = advertisementsPaging.Filter.AvailablesVacancies });
                        }                        
                        var result = await advertisementService.SendSelectedRequest(reqs, new ServiceConfiguration());
                        if (result != null)
                        {
                            await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.weshare_request_successfull, popupType: TypePopupEnum.INFO, showCancelButton: false);
                        }
                        else
                        {
                            await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_error, popupType: TypePopupEnum.ERROR, showCancelButton: false);
                        }
                    }
                    // IsBusy is reset here and again in the catch, so a call that throws does not
                    // leave the screen locked.
                    IsBusy = false;
                } 
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                IsBusy = false;
            }
        }

        #endregion

        #region EventHandlers

        private void PlaceItemTappedCommandHandler(ExtendedPin<ShareCarItem> pin)
        {
            // Fire-and-forget; ShowInfoPopup catches and logs its own exceptions.
            ShowInfoPopup(pin.Data).ConfigureAwait(false);
        }

        /// <summary>
        /// Toggles the item's id: an id already present is removed and an absent one is added, then
        /// IsAdvertisementSelected follows whether any ids remain. For example, with [a] selected,
        /// checking a again leaves [] and turns the flag off. Init must have created the list
        /// first.
        /// </summary>
        public void OnItemChecked(ShareCarItem item)
        {
            if (item == null)
                return;
            var itemId = item.AdvertisementId;
            if (AdvertisementIdsRequest.Contains(itemId))
            {
                AdvertisementIdsRequest.Remove(itemId);
            }
            else
            {
                AdvertisementIdsRequest.Add(itemId);
            }
            if (AdvertisementIdsRequest == null || AdvertisementIdsRequest.Count < 1)
            {
                IsAdvertisementSelected = false;
                return;
            }
            IsAdvertisementSelected = true;
        }

        private void OnRequestClickCommandHandler()
        {
            RequestClickAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
