/*
 * Supports the car-sharing trip search screen. The origin and destination each pair a text with a
 * Place, and GetLocationCommand can fill either pair from the device position. The commands pass
 * the current texts and places to the results page, the publish page or the express-trip info
 * page. Construction starts loading the header image in the background. Three of the navigation
 * methods share IsBusy, so a tap that arrives while one of their pushes is still awaited does
 * nothing. IsSetCurrentLocation is raised just before the location fills a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Utils;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// Trip search: origin and destination typed or taken from the current location, then search,
    /// publish or express trip.
    /// </summary>
    public class WSShareCarViewModel : WSBaseViewModel
    {
        #region Members

        /// <summary>
        /// Resolved when the view model is constructed, so the registrations must already exist.
        /// Inside the WeShare namespaces, Service.IConfigurationService names the WeShare.Service
        /// interface, not the Comun one.
        /// </summary>
        private readonly Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();

        private string headerImage;
        /// <summary>
        /// Holds only coordinates when filled from the current location. It is null until a place
        /// is set, and a search refuses to run while it is null.
        /// </summary>
        private Place originPlace;
        private Place destinyPlace;
        private string originSearchText;
        private string destinySearchText;
        /// <summary>
        /// Starts true, so no error shows before the first search attempt.
        /// </summary>
        private bool isValid = true;

        #endregion

        #region Properties

        /// <summary>
        /// Set once by LoadHeaderImageAsync, and stays null if loading fails.
        /// </summary>
        public string HeaderImage
        {
            get => headerImage;
            set => SetProperty(ref headerImage, value);
        }

        public Place OriginPlace
        {
            get => originPlace;
            set => SetProperty(ref originPlace, value);
        }

        public Place DestinyPlace
        {
            get => destinyPlace;
            set => SetProperty(ref destinyPlace, value);
        }

        public string OriginSearchText
        {
            get => originSearchText;
            set => SetProperty(ref originSearchText, value);
        }

        public string DestinySearchText
        {
            get => destinySearchText;
            set => SetProperty(ref destinySearchText, value);
        }

        /// <summary>
        /// False after a search without a chosen origin; the page shows the error under the
        /// origin field.
        /// </summary>
        public bool IsValid
        {
            get => isValid;
            set => SetProperty(ref isValid, value);
        }

        /// <summary>
        /// Set when the current location filled a field, so the text change it causes does not
        /// clear the place.
        /// </summary>
        public bool IsSetCurrentLocation { get; set; }

        #endregion

        #region Commands

        public ICommand OnSearchButtonClickCommand { get; }
        public ICommand OnPublishButtonClickCommand { get; }
        public ICommand OnExpressTripButtonClickCommand { get; }
        public ICommand OnWhatIsThisLabelClickCommand { get; }
        public ICommand GetLocationCommand { get; }

        #endregion

        #region Constructor

        public WSShareCarViewModel()
        {
            // The commands start the async methods without awaiting them. Each method catches and
            // logs its own exceptions, so nothing escapes through the command.
            OnSearchButtonClickCommand = new Command(() => NavigateToShareCarResultsPageAsync().ConfigureAwait(false));
            OnPublishButtonClickCommand = new Command(() => NavigateToPublishCarTravelPageAsync().ConfigureAwait(false));
            // Unlike the other navigation commands, this one ignores IsBusy and navigates at once.
            OnExpressTripButtonClickCommand = new Command(() => WSRootPage.NavigateTo(typeof(WSExpressTripSearchPage)));
            OnWhatIsThisLabelClickCommand = new Command(() => NavigateToExpressTripInfoPageAsync().ConfigureAwait(false));
            // The command parameter picks the target. Only the exact text "Origin" fills the
            // origin, and any other value, including null, fills the destination.
            GetLocationCommand = new Command<string>(typeLocation => GetLocationAsync(typeLocation).ConfigureAwait(false));

            // Fire-and-forget; the header shows once the welcome settings are known.
            LoadHeaderImageAsync().ConfigureAwait(false);
        }

        #endregion

        #region Methods

        private async Task LoadHeaderImageAsync()
        {
            try
            {
                // With no welcome configuration or an empty image list, the ?. chain and
                // FirstOrDefault pass null to GetWelcomeImageURL. Otherwise the first image of
                // ImagesWsCarpoolingSearch is used.
                var welcome = await WelcomeConfiguration.LoadAsync();
                HeaderImage = configurationService.GetWelcomeImageURL(welcome?.ImagesWsCarpoolingSearch?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// A search needs the origin chosen from the suggestions or the current location; the
        /// destination is optional.
        /// </summary>
        private async Task NavigateToShareCarResultsPageAsync()
        {
            try
            {
                // Cleared on every attempt, so an earlier error disappears once a valid origin
                // exists.
                IsValid = true;
                // Both parts are required. For example, origin text "Madrid" with OriginPlace
                // still null sets IsValid to false and does not navigate. The destination pair may
                // be empty or null.
                if (!string.IsNullOrEmpty(OriginSearchText) && OriginPlace != null)
                {
                    if (!IsBusy)
                    {
                        IsBusy = true;
                        var resultsPage = new WSShareCarResultsPage()
                        {
                            BindingContext = new WSShareCarResultsViewModel(OriginSearchText, OriginPlace, DestinySearchText, DestinyPlace)
                        };
                        await PushAsync(resultsPage);
                        // Reached only after PushAsync completes. The catch below also clears the
                        // flag, so a failed push does not leave the screen busy.
                        IsBusy = false;
                    }
                }
                else
                {
                    IsValid = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// The publish form starts with the places chosen here, if any.
        /// </summary>
        private async Task NavigateToPublishCarTravelPageAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // No validation here, so either place or text may be null. Note the argument
                    // order: place before text, the reverse of the results view model.
                    var publishPage = new WSPublishCarTravelPage()
                    {
                        BindingContext = new WSPublishCarTravelViewModel(OriginPlace, OriginSearchText, DestinyPlace, DestinySearchText)
                    };
                    await PushAsync(publishPage);
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task NavigateToExpressTripInfoPageAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    var infoPage = new WSExpressTripInfoPage()
                    {
                        BindingContext = new WSExpressTripInfoViewModel()
                    };
                    // Shown modally on the current root page instead of pushed on this page's
                    // navigation.
                    await WSRootPage.CurrentRootPage.ShowModalAsync(infoPage);
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills the origin ("Origin") or the destination (any other value) with the device's
        /// position and its address "street, locality, country".
        /// </summary>
        public async Task GetLocationAsync(string typeLocation)
        {
            try
            {
                // Without location permission, the method returns without touching any field.
                if (await PlatformService.CheckLocationPermissions())
                {
                    var locator = CrossGeolocator.Current;
                    // Plugin.Geolocator takes DesiredAccuracy in meters. The position request
                    // times out after two seconds.
                    locator.DesiredAccuracy = 5000;
                    var pos = locator.IsGeolocationEnabled ? await locator.GetPositionAsync(TimeSpan.FromMilliseconds(2000)) : null;
                    // Covers geolocation being switched off as well as a fix that comes back null.
                    // The last known location is the fallback.
                    if (pos == null)
                    {
                        pos = await locator.GetLastKnownLocationAsync();
                    }

                    var addresses = await locator.GetAddressesForPositionAsync(pos);
                    // Prefers the first address that has a street name. For example, with [no
                    // street, "Gran Via"], the second one is used. An empty list makes First
                    // throw, which is caught and logged.
                    var address = addresses.FirstOrDefault(x => !string.IsNullOrEmpty(x.Thoroughfare)) ?? addresses.First();

                    // The Place is built from a JObject that holds only geometry.location.lat and
                    // lng, with no name or other fields.
                    var place = new Place(JObject.FromObject(new
                    {
                        geometry = new
                        {
                            location = new
                            {
                                lat = pos.Latitude,
                                lng = pos.Longitude
                            }
                        }
                    }));

                    // Street and locality are optional, and the country is always added. For
                    // example, street "Gran Via", empty locality and country "Spain" give "Gran
                    // Via, Spain".
                    var addressFields = new List<string>();
                    if (!string.IsNullOrEmpty(address.Thoroughfare))
                    {
                        addressFields.Add(address.Thoroughfare);
                    }
                    if (!string.IsNullOrEmpty(address.Locality))
                    {
                        addressFields.Add(address.Locality);
                    }
                    addressFields.Add(address.CountryName);

                    // Raised before the place and text are assigned, so whatever reacts to the
                    // text change can tell it came from the location. This class never clears it.
                    IsSetCurrentLocation = true;
                    if (typeLocation == "Origin")
                    {
                        // The place is assigned before the text, so it is already set when the
                        // text change is notified.
                        OriginPlace = place;
                        OriginSearchText = MapUtils.ReplaceSpecialAddress(string.Join(", ", addressFields));
                    }
                    else
                    {
                        DestinyPlace = place;
                        DestinySearchText = MapUtils.ReplaceSpecialAddress(string.Join(", ", addressFields));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown before the assignments leaves both pairs unchanged.
                log.WriteLine(ex);
            }
        }

        #endregion
    }
}
