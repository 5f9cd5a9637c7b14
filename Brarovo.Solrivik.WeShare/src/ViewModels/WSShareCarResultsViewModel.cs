/*
 * Lists the carpooling trips near the chosen origin and, when one was given, the destination,
 * newest first, loading one page at a time as the user scrolls. The constructor builds the paging
 * from a filter view model kept for the page's lifetime and starts the first load without awaiting
 * it. Refresh, filter changes and scrolling all go through LoadTripsAsync, which appends to
 * CarResults. Refresh and filter changes first clear the list and go back to the first page.
 * Tapping a trip opens its detail page.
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
    /// The trips found from the chosen origin (and destination): the carpooling advertisements with
    /// a free seat whose route starts (and ends) near them, newest first, a page at a time.
    /// </summary>
    public class WSShareCarResultsViewModel : WSBaseViewModel
    {
        #region Members

        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private readonly Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();

        private readonly Place originPlace;
        private readonly WSShareCarFilterViewModel filterViewModel;
        /// <summary>
        /// Replaced by CreatePaging on each filter change; NextPage and ResetPaging move it between
        /// pages.
        /// </summary>
        private AdvertisementsPaging advertisementsPaging;
        private CancellationTokenSource searchCts;
        /// <summary>
        /// Total from the last answer; scrolling stops asking for pages once CarResults holds this
        /// many.
        /// </summary>
        private int totalResultsNumber;

        private RangeEnabledObservableCollection<ShareCarItem> carResults = new RangeEnabledObservableCollection<ShareCarItem>();
        private string headerImage;
        private string originSearchText;
        private string destinySearchText;
        private Place destinyPlace;
        private string totalResults;
        private bool isRefreshing;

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

        /// <summary>
        /// The number of trips found, e.g. "3 Results".
        /// </summary>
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

        #endregion

        #region Commands

        public ICommand ItemTappedCommand { get; }
        public ICommand ItemAppearingCommand { get; }
        public ICommand OnRefreshCommand { get; }
        public ICommand OnEditSearchButtonClickCommand { get; }
        public ICommand OnFilterButtonClickCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// The filter view model is created before CreatePaging because the paging takes its field
        /// filters and seat count from it.
        /// </summary>
        public WSShareCarResultsViewModel(string originSearchText, Place originPlace, string destinySearchText, Place destinyPlace)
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

            // Uses whatever welcome settings are already loaded; when none are, null is passed for
            // the image.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsCarpoolingSearch?.FirstOrDefault());

            CreatePaging();
            // Not awaited, so the page shows before the first results arrive.
            LoadTripsAsync(invalidateCache: true).ConfigureAwait(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each call builds a new paging object starting at the first page. A WeShare configuration
        /// that is not a dictionary or lacks the category key throws here, and nothing in this
        /// method catches it. The seats come from the filter view model, 1 by default.
        /// </summary>
        private void CreatePaging()
        {
            advertisementsPaging = new AdvertisementsPaging(new[] { new AdvertisementSorting("creationDate", "DESC") })
            {
                Filter = new AdvertisementFilter
                {
                    IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)["carpoolingCategoryId"].ToString(),
                    AdvertisementFieldFilters = filterViewModel.CreateFieldFilters(originPlace, DestinyPlace),
                    AvailablesVacancies = filterViewModel.AvailableSeats
                }
            };
        }

        private async Task LoadTripsAsync(bool invalidateCache = false)
        {
            try
            {
                // A newer load cancels the older one, so late answers never mix into the list.
                searchCts?.Cancel();
                searchCts = new CancellationTokenSource();

                // Every caller here passes invalidateCache true, so each load asks the service to
                // bypass its cached answer for this query.
                var result = await advertisementService.GetAdvertisementsAsync(advertisementsPaging, new ServiceConfiguration
                {
                    CancellationToken = searchCts.Token,
                    UseCache = true,
                    InvalidateCache = invalidateCache
                });
                // A null answer leaves the list and the totals as they were.
                if (result == null)
                {
                    return;
                }

                // A missing total counts as 0, which also stops further paging.
                totalResultsNumber = result.Total.GetValueOrDefault();
                TotalResults = string.Format("{0} {1}", totalResultsNumber, TextResources.weshare_generic_result_total);
                if (result.Results.IsNotNullOrEmpty())
                {
                    // Appended, not replaced: earlier pages stay in the list. Unlike the express
                    // list, items are built without a user.
                    CarResults.AddRange(result.Results.Select(x => new ShareCarItem(x)));
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged; the list keeps what it had.
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Clears the list and returns to the first page before reloading; as LoadTripsAsync
        /// catches its own exceptions, IsRefreshing is reset even when the load fails.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            CarResults.Clear();
            advertisementsPaging.ResetPaging();
            await LoadTripsAsync(invalidateCache: true);
            IsRefreshing = false;
        }

        private async Task NavigateToDetailPageAsync(ShareCarItem item)
        {
            try
            {
                // Ignores a null item and taps while another page is being pushed.
                if (item != null && !IsBusy)
                {
                    IsBusy = true;
                    await PushAsync(new WSShareCarResultDetailPage
                    {
                        BindingContext = new WSShareCarResultDetailViewModel(item)
                    });
                    // Cleared once the push finishes, not when the detail page closes.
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
                    // Lets the filter view model pop itself after Apply; pushing the same instance
                    // each time keeps the last values on every visit.
                    filterViewModel.Navigation = Navigation;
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
        /// The search starts again from its first page with the new filter.
        /// </summary>
        private void OnFilterApplied(WSShareCarFilterViewModel filter)
        {
            // The new paging object already sits at the first page, so no ResetPaging is needed
            // here.
            CreatePaging();
            CarResults.Clear();
            // Not awaited; the filter page pops while the load runs.
            LoadTripsAsync(invalidateCache: true).ConfigureAwait(false);
        }

        private void ItemAppearingCommandHandler(ShareCarItem item)
        {
            // The next page is asked for when the third last trip appears, as in the other lists.
            if (item != null && CarResults.Count < totalResultsNumber
                && CarResults.ElementAtOrDefault(CarResults.Count - 3) == item)
            {
                // Example: with 20 of 45 trips loaded, the item at index 17 triggers the next
                // page; once 45 are in, the Count check stops it. With fewer than 3 trips the
                // index is negative, ElementAtOrDefault gives null and no page is asked for.
                advertisementsPaging.NextPage();
                LoadTripsAsync(invalidateCache: true).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
