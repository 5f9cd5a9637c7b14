/*
 * Backs the express trip search form, where the user gives an origin and an optional destination,
 * by typing or by taking the device's current location, and then searches. The location command
 * checks permission and reads a live or last known position. It reverse geocodes that position on
 * a background task and writes the resulting place and address text on the UI thread. Searching
 * requires origin text and an origin place, sets IsValid to false otherwise, and pushes the
 * results list page with both places. A help link opens an info modal, and IsBusy guards both
 * navigations against repeated taps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Utils;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSExpressTripSearchViewModel : WSBaseViewModel
    {
        #region Members

        private readonly Service.IConfigurationService configurationService;

        private string headerImage;

        private Place originPlace;

        private Place destinyPlace;

        private string originSearchText;

        private string destinySearchText;

        private bool isValid;

        #endregion

        #region Properties

        /// <summary>
        /// Gets  or sets the header image.
        /// </summary>
        /// <value>The header image.</value>
        public string HeaderImage
        {
            get => headerImage;
            set => SetProperty(ref headerImage, value);
        }

        /// <summary>
        /// Gets or sets the origin place.
        /// </summary>
        /// <value>The origin place.</value>
        public Place OriginPlace
        {
            get => originPlace;
            set => SetProperty(ref originPlace, value);
        }

        /// <summary>
        /// Gets or sets the destiny place.
        /// </summary>
        /// <value>The destiny place.</value>
        public Place DestinyPlace
        {
            get => destinyPlace;
            set => SetProperty(ref destinyPlace, value);
        }

        /// <summary>
        /// Gets or sets the origin search text.
        /// </summary>
        /// <value>The origin search text.</value>
        public string OriginSearchText
        {
            get => originSearchText;
            set => SetProperty(ref originSearchText, value);
        }

        /// <summary>
        /// Gets or sets the destiny search text.
        /// </summary>
        /// <value>The destiny search text.</value>
        public string DestinySearchText
        {
            get => destinySearchText;
            set => SetProperty(ref destinySearchText, value);
        }

        public bool IsValid
        {
            get => isValid;
            set => SetProperty(ref isValid, value);
        }

        public bool IsSetCurrentLocation { get; set; }

        #endregion

        #region Commands

        public ICommand OnWhatIsThisLabelClickCommand { get; }
        public ICommand OnSearchButtonClickCommand { get; }
        public ICommand GetLocationCommand { get; }

        #endregion

        #region Constructor

        public WSExpressTripSearchViewModel()
        {
            configurationService = DependencyService.Get<Service.IConfigurationService>();
            // Set through the field so no change notification fires; starting at true keeps any
            // validation message hidden until a search fails.
            isValid = true;
            OnWhatIsThisLabelClickCommand = new Command(OnWhatIsThisLabelClickCommandHandler);
            OnSearchButtonClickCommand = new Command(OnSearchButtonClickCommandHandler);
            GetLocationCommand = new Command<string>(GetLocationCommandHandler);

            // The null-conditional chain passes null to GetWelcomeImageURL when the welcome
            // configuration or its express image list is missing; otherwise the first image entry
            // is used.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsCarpoolingExpressHome?.FirstOrDefault());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Permission state comes from PlatformService; GetLocationAsync does nothing further when
        /// this returns false.
        /// </summary>
        private async Task<bool> CheckLocationPermission()
        {
            return await PlatformService.CheckLocationPermissions();
        }
        /// <summary>
        /// Navigates to express trip info page async.
        /// </summary>
        /// <returns>The to express trip info page async.</returns>
        private async Task NavigateToExpressTripInfoPageAsync()
        {
            try
            {
                // A second tap while the modal is opening is ignored rather than queued.
                if (!IsBusy)
                {
                    IsBusy = true;
                    var newView = new WSExpressTripInfoPage()
                    {
                        BindingContext = new WSExpressTripInfoViewModel()
                    };
                    await WSRootPage.CurrentRootPage.ShowModalAsync(newView);
                    // Reset once the modal is shown; the catch also resets it, so a failed
                    // navigation does not block later taps.
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Navigates to the express trip results list page async.
        /// </summary>
        /// <returns>The to share car express results page async.</returns>
        private async Task NavigateToShareCarExpressResultsPageAsync()
        {
            try
            {
                // Cleared on every press, so an earlier error disappears as soon as a valid origin
                // is given.
                IsValid = true;
                // Only the origin is required, and it needs both its text and a resolved place.
                // The destination text and place may be empty or null and are handed on as they
                // are. Typed origin text without a place fails validation.
                if (!string.IsNullOrEmpty(OriginSearchText) && OriginPlace != null)
                {
                    if (!IsBusy)
                    {
                        IsBusy = true;
                        var newView = new WSExpressTripResultsListPage()
                        {
                            BindingContext = new WSExpressTripResultsListViewModel(OriginSearchText, OriginPlace, DestinySearchText, DestinyPlace)
                        };
                        await PushAsync(newView);
                        IsBusy = false;
                    }
                }
                else
                {
                    // Reached only when origin data is missing, whatever the state of IsBusy.
                    IsValid = false;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Gets the location async.
        /// </summary>
        /// <returns>The location async.</returns>
        public async Task GetLocationAsync(string typeLocation)
        {
            try
            {
                // Without location permission the method returns silently and leaves both places
                // unchanged.
                if (await CheckLocationPermission())
                {
                    var locator = CrossGeolocator.Current;
                    // A live fix is tried only when geolocation is enabled, and it gets 2000 ms;
                    // when geolocation is off or yields nothing, the last known location is used.
                    locator.DesiredAccuracy = 5000;
                    var pos = locator.IsGeolocationEnabled ? await locator.GetPositionAsync(System.TimeSpan.FromMilliseconds(2000)) : null;
                    if (pos == null)
                    {
                        pos = await locator.GetLastKnownLocationAsync();
                    }
                    // Reverse geocoding runs on a background task that is awaited, so exceptions
                    // inside the task reach the surrounding catch. The place properties are set
                    // on the UI thread.
                    await Task.Run(async () =>
                    {
                        var addresses = await locator.GetAddressesForPositionAsync(pos);

                        // Starts from the first address, then prefers the first one that has a
                        // street name; for example, [no street, with street] picks the second. An
                        // empty address list makes First throw, and the outer catch logs it.
                        var str = addresses.First();
                        foreach (var address in addresses)
                        {
                            if (!string.IsNullOrEmpty(address.Thoroughfare))
                            {
                                str = address;
                                break;
                            }
                        }

                        // Builds a geometry.location object holding lat and lng from the position,
                        // which is converted to a JObject to construct the Place.
                        var s = new
                        {
                            geometry = new
                            {
                                location = new
                                {
                                    lat = pos.Latitude,
                                    lng = pos.Longitude
                                }
                            }
                        };

                        // The address text is street, locality and country in that order, skipping
                        // an empty street or locality. For example, street "Main St", no locality
                        // and country "Spain" give "Main St, Spain" before
                        // MapUtils.ReplaceSpecialAddress runs. The country is added even when it
                        // is empty.
                        var address_fields = new List<string>();
                        if (!string.IsNullOrEmpty(str.Thoroughfare))
                        {
                            address_fields.Add(str.Thoroughfare);
                        }
                        if (!string.IsNullOrEmpty(str.Locality))
                        {
                            address_fields.Add(str.Locality);
                        }
                        address_fields.Add(str.CountryName);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Plain auto-property, so setting it raises no change notification.
                            IsSetCurrentLocation = true;
                            // Any value other than "Origin", including null, fills the destination
                            // fields instead.
                            if (typeLocation == "Origin")
                            {
                                OriginPlace = new Place(JObject.FromObject(s));
                                OriginSearchText = MapUtils.ReplaceSpecialAddress(String.Join(", ", address_fields));
                            }
                            else
                            {
                                DestinyPlace = new Place(JObject.FromObject(s));
                                DestinySearchText = MapUtils.ReplaceSpecialAddress(String.Join(", ", address_fields));
                            }
                        });
                    });
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        #endregion

        #region EventHandlers

        private void OnWhatIsThisLabelClickCommandHandler(object obj)
        {
            // Each handler starts its task without awaiting it; the task methods catch and log
            // their own exceptions.
            NavigateToExpressTripInfoPageAsync().ConfigureAwait(false);
        }

        private void OnSearchButtonClickCommandHandler()
        {
            NavigateToShareCarExpressResultsPageAsync().ConfigureAwait(false);
        }

        private void GetLocationCommandHandler(string typeLocation)
        {
            GetLocationAsync(typeLocation).ConfigureAwait(false);
        }

        #endregion
    }
}
