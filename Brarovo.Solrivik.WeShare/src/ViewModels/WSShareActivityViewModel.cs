/*
 * Backs the screen for finding and publishing activities. It loads activity subcategories from the
 * activity service, fills an origin place either from user input or from the device position, and
 * pushes a results page or a publish page. The constructor resolves services through
 * DependencyService, starts the category load without waiting for it, and sets the header image
 * from the welcome configuration. The command handlers start async methods and return at once, and
 * the two navigation methods use IsBusy to skip a second push while one is running. A search needs
 * both OriginSearchText and OriginPlace, and IsValid reports whether the last attempt had them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

using Newtonsoft.Json.Linq;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSShareActivityViewModel : WSBaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used only to build the header image URL.
        /// </summary>
        Service.IConfigurationService configurationService;
        /// <summary>
        /// Used by LoadCategoriesAsync to fetch the subcategory list.
        /// </summary>
        IActivityService activityService;

        string headerImage;
        public string HeaderImage
        {
            get
            {
                return headerImage;
            }
            set
            {
                SetProperty(ref headerImage, value);
            }
        }

        Place originPlace;
        public Place OriginPlace
        {
            get
            {
                return originPlace;
            }
            set
            {
                SetProperty(ref originPlace, value);
            }
        }

        string originSearchText;
        public string OriginSearchText
        {
            get
            {
                return originSearchText;
            }
            set
            {
                SetProperty(ref originSearchText, value);
            }
        }

        /// <summary>
        /// Starts true so that no error shows before the first search, and the search method sets
        /// it again on every attempt.
        /// </summary>
        bool isValid;
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                SetProperty(ref isValid, value);
            }
        }

        /// <summary>
        /// Replaced with a newly built collection on each load that returns subcategories, and left
        /// as it was when the service returns none or the load fails.
        /// </summary>
        RangeEnabledObservableCollection<SubcategoryItem> subcategories;
        public RangeEnabledObservableCollection<SubcategoryItem> Subcategories
        {
            get { return subcategories; }
            set { SetProperty(ref subcategories, value); }
        }

        /// <summary>
        /// Set true once GetLocationAsync resolves an address, whatever typeLocation is, and
        /// nothing in this class resets it.
        /// </summary>
        public bool IsSetCurrentLocation { get; set; }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                SetProperty(ref isRefreshing, value);
            }
        }

        public ICommand OnSearchButtonClickCommand { get; }
        public ICommand OnPublishButtonClickCommand { get; }
        public ICommand GetLocationCommand { get; }
        public ICommand CategoryTapCommand { get; }
        public ICommand OnRefreshCommand { get; }

        public ICommand OnOnlineActivityButtonClickCommand { get; }

        public WSShareActivityViewModel()
        {
            configurationService = DependencyService.Get<Service.IConfigurationService>();
            activityService = DependencyService.Get<IActivityService>();

            // Assigned to the field directly, so no change notification is raised during
            // construction.
            isValid = true;

            OnSearchButtonClickCommand = new Command(OnSearchButtonClickCommandHandler);
            OnPublishButtonClickCommand = new Command(OnPublishButtonClickCommandHandler);
            // The command parameter selects which place gets filled, and only "Origin" is handled.
            GetLocationCommand = new Command<string>(GetLocationCommandHandler);
            CategoryTapCommand = new Command<SubcategoryItem>(CategoryTapCommandHandler);
            OnRefreshCommand = new Command(OnRefreshCommandHandler);
            OnOnlineActivityButtonClickCommand = new Command(OnOnlineActivityButtonClickCommandHandler);

            // Not awaited, so the constructor returns while categories are still loading and
            // Subcategories stays null until the load finishes.
            LoadCategoriesAsync().ConfigureAwait(false);

            // Takes the first configured home image if there is one; the null-conditionals pass
            // null when the welcome data or its image list is absent.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsActivitiesHome?.FirstOrDefault());
        }

        private async Task<bool> CheckLocationPermission()
        {
            return await PlatformService.CheckLocationPermissions();
        }
        /// <summary>
        /// Opens the results page for the current origin, optionally filtered by a tapped
        /// subcategory. IsValid becomes false only when the text or the place is missing, and the
        /// IsBusy check drops taps made while a push is pending.
        /// </summary>
        async Task NavigateToSearchActivityResultsPageAsync(SubcategoryItem subcategory = null)
        {
            try
            {
                IsValid = true;
                if (!string.IsNullOrEmpty(OriginSearchText) && OriginPlace != null)
                {
                    if (!IsBusy)
                    {
                        IsBusy = true;
                        // The results view model receives the origin text and place, null as its
                        // third argument, and the optional subcategory.
                        var activityResultsPage = new WSActivityResultsPage(false)
                        {
                            BindingContext = new WSActivityResultsViewModel(OriginSearchText, OriginPlace, null, subcategory)
                        };
                        await PushAsync(activityResultsPage);
                        // Cleared only after the push completes; if an exception is thrown, the
                        // catch clears it instead.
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
        /// Unlike search, publishing checks no origin, so OriginPlace and OriginSearchText are
        /// passed as they are, possibly null.
        /// </summary>
        async Task NavigateToPublishActivityPageAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    var activityResultsPage = new WSPublishActivityPage()
                    {
                        BindingContext = new WSPublishActivityViewModel(OriginPlace, OriginSearchText)
                    };
                    await PushAsync(activityResultsPage);
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        public async Task GetLocationAsync(string typeLocation)
        {
            try
            {
                // Without location permission the method does nothing and the origin stays as it
                // was.
                if (await CheckLocationPermission())
                {
                    var locator = CrossGeolocator.Current;
                    locator.DesiredAccuracy = 5000;
                    // A fresh fix is requested only when geolocation is enabled, with a 2000 ms
                    // timeout; otherwise pos starts as null.
                    var pos = locator.IsGeolocationEnabled
                                  ? await locator.GetPositionAsync(TimeSpan.FromMilliseconds(2000))
                                  : null;

                    // Falls back to the cached position when no fresh fix was obtained.
                    if (pos == null)
                    {
                        pos = await locator.GetLastKnownLocationAsync();
                    }

                    var geoLocation = await locator.GetAddressesForPositionAsync(pos);
                    // Defaults to the first address, then prefers the first one with a street
                    // name; for results [no street, street A, street B] it picks street A.
                    Address address = geoLocation.First();
                    foreach (var item in geoLocation)
                    {
                        if (!string.IsNullOrEmpty(item.Thoroughfare))
                        {
                            address = item;
                            break;
                        }
                    }

                    // Builds the shape geometry.location.lat/lng, which is turned into a JObject
                    // for the Place constructor.
                    var result = new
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

                    // Street and locality are added only when present and the country always; for
                    // example street S, no locality and country C give "S, C" before MapUtils
                    // adjusts the text.
                    var location = new List<string>();
                    if (!string.IsNullOrEmpty(address.Thoroughfare))
                    {
                        location.Add(address.Thoroughfare);
                    }
                    if (!string.IsNullOrEmpty(address.Locality))
                    {
                        location.Add(address.Locality);
                    }
                    location.Add(address.CountryName);
                    this.IsSetCurrentLocation = true;

                    // Only the origin is handled; any other typeLocation still sets
                    // IsSetCurrentLocation but changes no place.
                    if (typeLocation == "Origin")
                    {
                        this.OriginPlace = new Place(JObject.FromObject(result));
                        this.OriginSearchText = MapUtils.ReplaceSpecialAddress(string.Join(", ", location));
                    }

                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        async Task LoadCategoriesAsync()
        {
            // Any exception is swallowed here, leaving Subcategories unchanged.
            try
            {
                var subcategoryList = new RangeEnabledObservableCollection<SubcategoryItem>();

                // The category id comes from the WeShare configuration entry activityCategoryId,
                // and the second argument is false.
                CategoryFields categoryFields = await activityService.GetCategoryFieldsAsync(ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString(), false);
                // When the service returns no subcategories, the existing list is kept.
                if (categoryFields.Subcategories != null)
                {
                    subcategoryList.AddRange(categoryFields.Subcategories.Select(x => new SubcategoryItem(x)));
                    Subcategories = subcategoryList;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnSearchButtonClickCommandHandler()
        {
            // Starts navigation without waiting, so the command returns before the page is pushed.
            NavigateToSearchActivityResultsPageAsync().ConfigureAwait(false);
        }

        private void OnPublishButtonClickCommandHandler()
        {
            NavigateToPublishActivityPageAsync().ConfigureAwait(false);
        }

        private void GetLocationCommandHandler(string typeLocation)
        {
            GetLocationAsync(typeLocation).ConfigureAwait(false);
        }

        private void CategoryTapCommandHandler(SubcategoryItem element)
        {
            // A tapped subcategory runs the same search flow with that subcategory as the filter,
            // so it also needs an origin to be set.
            NavigateToSearchActivityResultsPageAsync(element).ConfigureAwait(false);
        }

        private void OnRefreshCommandHandler()
        {
            // LoadCategoriesAsync is not awaited, so IsRefreshing goes back to false as soon as
            // the load starts rather than when it ends.
            this.IsRefreshing = true;
            LoadCategoriesAsync().ConfigureAwait(false);
            this.IsRefreshing = false;
        }

        private void OnOnlineActivityButtonClickCommandHandler()
        {
            // Goes through the root page straight to the results page type with null and true as
            // arguments, skipping both the origin check and IsBusy.
            WSRootPage.NavigateTo(typeof(WSActivityResultsPage), null, true);
        }

    }
}
