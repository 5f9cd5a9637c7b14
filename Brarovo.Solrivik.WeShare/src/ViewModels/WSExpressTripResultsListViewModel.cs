/*
 * Lists carpooling trips marked as express routes near the chosen origin and, when one was given,
 * the destination, newest first, one page at a time as the user scrolls. The constructor builds
 * the paging from a filter view model kept for the page's lifetime. It then loads the user and the
 * first page in the background. A refresh, a filter change and scrolling all go through
 * LoadTripsAsync, which appends to CarResults. CarResults and the paging object are also handed to
 * the map page, and CheckSelectedTrips recounts what is checked. The request button sends either
 * one massive express request for the whole search or one request per checked trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// The trips that allow express requests near the chosen origin (and destination). Trips are
    /// checked one by one to request them, or all of them are requested at once; the map page
    /// shows the same trips.
    /// </summary>
    public class WSExpressTripResultsListViewModel : WSBaseViewModel
    {
        #region Members

        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private readonly Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();

        private readonly Place originPlace;
        private readonly WSShareCarFilterViewModel filterViewModel;
        private AdvertisementsPaging advertisementsPaging;
        /// <summary>
        /// Source of the load in flight; each load signals the previous token before starting with
        /// a fresh source.
        /// </summary>
        private CancellationTokenSource searchCts;
        /// <summary>
        /// Stays null if reading the user data fails; trips are then built with a null user.
        /// </summary>
        private WeshareUserItem user;
        /// <summary>
        /// Total reported by the last answer for the current search; scrolling stops asking for
        /// pages once CarResults holds this many.
        /// </summary>
        private int totalResultsNumber;

        private RangeEnabledObservableCollection<ShareCarItem> carResults = new RangeEnabledObservableCollection<ShareCarItem>();
        private string headerImage;
        private string originSearchText;
        private string destinySearchText;
        private Place destinyPlace;
        private string totalResults;
        private bool isRefreshing;
        private bool isAdvertisementSelected;

        #endregion

        #region Properties

        public RangeEnabledObservableCollection<ShareCarItem> CarResults
        {
            get => carResults;
            set => SetProperty(ref carResults, value);
        }

        public string HeaderImage
        {
            get => headerImage;
            set => SetProperty(ref headerImage, value);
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

        public Place DestinyPlace
        {
            get => destinyPlace;
            set => SetProperty(ref destinyPlace, value);
        }

        public string TotalResults
        {
            get => totalResults;
            set => SetProperty(ref totalResults, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        /// <summary>
        /// True while at least one trip is checked: the request button then asks for the checked
        /// trips only, otherwise for all.
        /// </summary>
        public bool IsAdvertisementSelected
        {
            get => isAdvertisementSelected;
            set => SetProperty(ref isAdvertisementSelected, value);
        }

        #endregion

        #region Commands

        public ICommand ItemTappedCommand { get; }
        public ICommand ItemAppearingCommand { get; }
        public ICommand OnRefreshCommand { get; }
        public ICommand OnEditSearchButtonClickCommand { get; }
        public ICommand OnFilterButtonClickCommand { get; }
        public ICommand OnRequestClickCommand { get; }
        public ICommand CheckBoxCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: the filter view model must exist before CreatePaging reads its field
        /// filters and seats, and the paging must exist before InitAsync starts loading.
        /// </summary>
        public WSExpressTripResultsListViewModel(string originSearchText, Place originPlace, string destinySearchText, Place destinyPlace)
        {
            this.originPlace = originPlace;
            OriginSearchText = originSearchText;
            DestinySearchText = destinySearchText;
            DestinyPlace = destinyPlace;
            filterViewModel = new WSShareCarFilterViewModel(OnFilterApplied);

            ItemTappedCommand = new Command<ShareCarItem>(item => NavigateToDetailPageAsync(item).ConfigureAwait(false));
            ItemAppearingCommand = new Command<ShareCarItem>(ItemAppearingCommandHandler);
            OnRefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            OnEditSearchButtonClickCommand = new Command(() => PopAsync().ConfigureAwait(false));
            OnFilterButtonClickCommand = new Command(() => NavigateToFilterPageAsync().ConfigureAwait(false));
            OnRequestClickCommand = new Command(() => RequestClickAsync().ConfigureAwait(false));
            CheckBoxCommand = new Command<ShareCarItem>(item => CheckSelectedTrips());

            // WelcomeConfiguration.Welcome may not be loaded yet; the null-conditional chain then
            // passes null to GetWelcomeImageURL.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsCarpoolingExpressSearch?.FirstOrDefault());

            CreatePaging();
            // Not awaited: the constructor returns at once and the list fills when the user and
            // the first page arrive.
            InitAsync().ConfigureAwait(false);
        }

        #endregion

        #region Methods

        private async Task InitAsync()
        {
            try
            {
                // The user is needed to tell the user's own trips, which cannot be requested.
                user = new WeshareUserItem(await configurationService.GetUserDataAsync());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            // Reached even when the user could not be read, since the catch above only logs.
            await LoadTripsAsync(invalidateCache: true);
        }

        /// <summary>
        /// Builds a fresh paging object, so it starts at the first page, adding the express CHECK
        /// filter to the filter view model's location, time and date filters. A WeShare
        /// configuration that is not a dictionary or lacks the category key throws here, and
        /// nothing in this method catches it, so the exception leaves the constructor or
        /// OnFilterApplied.
        /// </summary>
        private void CreatePaging()
        {
            var fieldFilters = filterViewModel.CreateFieldFilters(originPlace, DestinyPlace);
            fieldFilters.Add(new AdvertisementFieldFilter { Type = "CHECK", Key = "expressRoute", Value = true });
            advertisementsPaging = new AdvertisementsPaging(new[] { new AdvertisementSorting("creationDate", "DESC") })
            {
                Filter = new AdvertisementFilter
                {
                    IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)["carpoolingCategoryId"].ToString(),
                    AdvertisementFieldFilters = fieldFilters,
                    AvailablesVacancies = filterViewModel.AvailableSeats
                }
            };
        }

        /// <summary>
        /// Appends the current page to CarResults rather than replacing it, so callers starting a
        /// new search clear the list and reset or rebuild the paging first. Every caller here
        /// passes invalidateCache true.
        /// </summary>
        private async Task LoadTripsAsync(bool invalidateCache = false)
        {
            try
            {
                searchCts?.Cancel();
                searchCts = new CancellationTokenSource();

                var result = await advertisementService.GetAdvertisementsAsync(advertisementsPaging, new ServiceConfiguration
                {
                    CancellationToken = searchCts.Token,
                    UseCache = true,
                    InvalidateCache = invalidateCache
                });
                // A null answer leaves the list, the count and the total text unchanged.
                if (result == null)
                {
                    return;
                }

                // A missing total counts as 0, which also stops further paging; e.g. a total of 12
                // gives "12 " followed by the localized results word.
                totalResultsNumber = result.Total.GetValueOrDefault();
                TotalResults = string.Format("{0} {1}", totalResultsNumber, TextResources.weshare_generic_result_total);
                if (result.Results.IsNotNullOrEmpty())
                {
                    // Each advertisement is wrapped together with the user so the user's own trips
                    // can be told apart; the user is null if its load failed.
                    CarResults.AddRange(result.Results.Select(x => new ShareCarItem(x, user)));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service, is only logged; the list keeps what
                // it had.
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Starts the search over from the first page with the cache dropped. LoadTripsAsync
        /// catches its own exceptions, so IsRefreshing is reset even when the load fails.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            CarResults.Clear();
            advertisementsPaging.ResetPaging();
            await LoadTripsAsync(invalidateCache: true);
            // The checked items went out with the cleared list, so the selection flag is
            // recomputed from the reloaded trips.
            CheckSelectedTrips();
            IsRefreshing = false;
        }

        /// <summary>
        /// Recomputes IsAdvertisementSelected from the checked trips, e.g. after trips were
        /// checked on the map page.
        /// </summary>
        public void CheckSelectedTrips()
        {
            IsAdvertisementSelected = CarResults.Any(x => x.IsChecked);
        }

        /// <summary>
        /// Public so the page can call it directly. The map page gets this CarResults collection
        /// and this paging object, which is why trips checked there count here after
        /// CheckSelectedTrips. IsBusy blocks a second push and is cleared once PushAsync returns,
        /// not when the map page closes.
        /// </summary>
        public async Task NavigateToMapPage()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    await PushAsync(new WSExpressTripResultsMapPage
                    {
                        BindingContext = new WSExpressTripResultsMapViewModel(originPlace, CarResults, advertisementsPaging)
                    });
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task NavigateToDetailPageAsync(ShareCarItem item)
        {
            try
            {
                // A null item or a tap while another page is being pushed does nothing.
                if (item != null && !IsBusy)
                {
                    IsBusy = true;
                    await PushAsync(new WSShareCarResultDetailPage
                    {
                        BindingContext = new WSShareCarResultDetailViewModel(item, true)
                    });
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task NavigateToFilterPageAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // The filter view model needs this page's Navigation so its Apply button can
                    // pop back here.
                    filterViewModel.Navigation = Navigation;
                    // The same filter view model is pushed on every visit, so the values set last
                    // time show again.
                    await PushAsync(new WSShareCarFilterPage { BindingContext = filterViewModel });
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
        /// Runs from the filter page's Apply, before that page pops. A new paging object carries
        /// the new filter from the first page; since the cleared list has no checked trip, the
        /// selection flag is reset directly instead of recomputed. The load is not awaited.
        /// </summary>
        private void OnFilterApplied(WSShareCarFilterViewModel filter)
        {
            CreatePaging();
            CarResults.Clear();
            IsAdvertisementSelected = false;
            LoadTripsAsync(invalidateCache: true).ConfigureAwait(false);
        }

        /// <summary>
        /// With no trip checked, one massive express request is built from the search filter;
        /// otherwise an EXPRESS request goes to each checked trip, for the seats of the filter.
        /// </summary>
        private async Task RequestClickAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    List<AdvertisementRequest> result;
                    // Example: with two trips checked and 3 seats in the filter, two EXPRESS
                    // requests are sent, each for 3 people.
                    var selectedTrips = CarResults.Where(x => x.IsChecked).ToList();
                    if (selectedTrips.Count < 1)
                    {
                        // Awaited first so it completes before the massive request, which takes
                        // the whole search filter, express CHECK included, instead of trip ids.
                        await advertisementService.CreateOrUpdateToken();
                        result = await advertisementService.SendMassiveExpressRequest(advertisementsPaging.Filter, new ServiceConfiguration());
                    }
                    else
                    {
                        var requests = selectedTrips.Select(x => new AdvertisementRequest
                        {
                            AdvertisementId = x.AdvertisementId,
                            Type = "EXPRESS",
                            NumberOfPeople = advertisementsPaging.Filter.AvailablesVacancies
                        }).ToList();
                        result = await advertisementService.SendSelectedRequest(requests, new ServiceConfiguration());
                    }

                    // Only a null list counts as failure; an empty list still shows the success
                    // message.
                    if (result != null)
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.weshare_request_successfull, TypePopupEnum.INFO);
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_error, TypePopupEnum.ERROR);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // An exception skips both popups; it is only logged and IsBusy is released.
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Example: with 20 trips loaded of 45, the one at index 17 triggers the next page; once 45
        /// are in, the Count check stops it. With fewer than 3 trips the index is negative,
        /// ElementAtOrDefault returns null and no page is asked for.
        /// </summary>
        private void ItemAppearingCommandHandler(ShareCarItem item)
        {
            if (item != null && CarResults.Count < totalResultsNumber
                && CarResults.ElementAtOrDefault(CarResults.Count - 3) == item)
            {
                advertisementsPaging.NextPage();
                LoadTripsAsync(invalidateCache: true).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
