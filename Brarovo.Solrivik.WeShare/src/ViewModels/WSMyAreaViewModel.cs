/*
 * Backs a two-tab "my area" list: tab 0 shows the user's published activities and tab 1 the
 * activities they requested, both loaded page by page into one shared ActivityResults collection.
 * Construction starts InitAsync, which builds the paging objects, loads the first published page
 * and fetches the requested total. Tab changes, refresh and scrolling all go through
 * LoadActivitiesAsync with the tab held in the static tabTapped, and each list load cancels the
 * one before it through a shared CancellationTokenSource. Removals and the edit and detail
 * navigations set per-tab modified flags so that the next switch to that tab bypasses the cache,
 * and IsBusy keeps taps from opening two pages at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;
using ServiceConfiguration = Brarovo.Solrivik.Comun.Services.ServiceConfiguration;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSMyAreaViewModel : WSBaseViewModel
    {
        #region Attributes

        private IAdvertisementService advertisementService;
        private IConfigurationService configurationService;
        private string headerImage;
        private bool isRefreshing;
        /// <summary>
        /// Holds the rows of whichever tab is shown. Fresh loads clear it first, while paging loads
        /// append to it.
        /// </summary>
        private RangeEnabledObservableCollection<MyAreaRequestItem> activityResults;
        private string totalResults;
        private int publishedCount;
        private int requestedCount;
        /// <summary>
        /// Total reported by the server for the tab last loaded. ItemAppearingCommandHandler
        /// compares the row count against it to decide whether another page exists.
        /// </summary>
        private int totalResultsNumber;
        private WeshareUserItem user;
        private AdvertisementsPaging advertisementsPublishedPaging;
        private AdvertisementsRequestPaging advertisementsRequestedPaging;
        /// <summary>
        /// Static, so the selected tab is shared by every instance and kept after this view model
        /// is gone. 0 means published and 1 means requested; any other value makes loads, resets
        /// and removals do nothing.
        /// </summary>
        public static int tabTapped = 0;
        /// <summary>
        /// Shared by both tabs, so starting a load for either tab cancels a load still running for
        /// the other.
        /// </summary>
        private CancellationTokenSource activitySearchCts;
        /// <summary>
        /// Set after a change on that tab, and read and cleared on the next switch to it, so that
        /// the switch reloads with the cache invalidated.
        /// </summary>
        private bool publishedActivitiesHasBeenModified;
        private bool requestedActivitiesHasBeenModified;
        private bool publishedActivitiesRefresh;

        #endregion

        #region Public Properties

        public string HeaderImage
        {
            get
            {
                return this.headerImage;
            }

            set => SetProperty(ref this.headerImage, value);
        }

        public bool IsRefreshing
        {
            get
            {
                return this.isRefreshing;
            }

            set => SetProperty(ref this.isRefreshing, value);
        }

        public RangeEnabledObservableCollection<MyAreaRequestItem> ActivityResults
        {
            get
            {
                return this.activityResults;
            }

            set => SetProperty(ref this.activityResults, value);
        }

        public string TotalResults
        {
            get
            {
                return this.totalResults;
            }

            set => SetProperty(ref this.totalResults, value);
        }

        public int PublishedCount
        {
            get
            {
                return this.publishedCount;
            }

            set => SetProperty(ref this.publishedCount, value);
        }

        /// <summary>
        /// Updated both by requested loads and by SetTotalRequestedCountAsync, so the requested
        /// total is known before tab 1 is ever opened.
        /// </summary>
        public int RequestedCount
        {
            get
            {
                return this.requestedCount;
            }

            set => SetProperty(ref this.requestedCount, value);
        }

        public bool PublishedActivitiesRefresh
        {
            get
            {
                return this.publishedActivitiesRefresh;
            }

            set => SetProperty(ref this.publishedActivitiesRefresh, value);
        }

        #endregion

        #region Commands

        public ICommand OnTabIndexChangedCommand { get; }

        public ICommand ItemTappedCommand { get; }

        public ICommand OnRefreshCommand { get; }

        public ICommand ItemAppearingCommand { get; }

        public ICommand OnEditCloneTappedCommand { get; }

        public ICommand OnRemoveTappedCommand { get; }

        public ICommand OnConfirmExpressButtonClickCommand { get; }

        public ICommand OnRejectedExpressButtonClickCommand { get; }

        #endregion

        #region Constructors

        public WSMyAreaViewModel()
        {
            this.advertisementService = DependencyService.Get<IAdvertisementService>();
            this.configurationService = DependencyService.Get<IConfigurationService>();
            this.OnTabIndexChangedCommand = new Command<int>(TabIndexChangedCommandHandler);
            this.OnRefreshCommand = new Command(OnRefreshCommandHandler);
            this.ItemAppearingCommand = new Command<MyAreaRequestItem>(this.ItemAppearingCommandHandler);
            this.ItemTappedCommand = new Command<MyAreaRequestItem>(OnItemTappedCommandHandler);
            this.OnEditCloneTappedCommand = new Command<MyAreaRequestItem>(OnEditCloneTappedCommandHandler);
            this.OnRemoveTappedCommand = new Command<MyAreaRequestItem>(OnRemoveTappedCommandHandler);

            this.HeaderImage = this.configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome
                ?.ImagesWsActivitiesMyArea?.FirstOrDefault());
            this.ActivityResults = new RangeEnabledObservableCollection<MyAreaRequestItem>();
            this.PublishedActivitiesRefresh = false;
            // Started without awaiting, so the constructor returns before user data and the first
            // page arrive. The requested paging object stays null until InitAsync sets it, and is
            // skipped by refresh, tab changes and paging while null.
            _ = this.InitAsync().ConfigureAwait(false);
        }

        #endregion

        #region Private Methods


        private async Task InitAsync()
        {
            try
            {
                // Runs before the first await, so the published paging object already exists when
                // the constructor returns. This is why published paging is used without null
                // checks elsewhere.
                this.advertisementsPublishedPaging = AdvertisementsPaging.CreatePublishedFilterPage("activityCategoryId");

                var user = await this.configurationService.GetUserDataAsync();
                this.user = new WeshareUserItem(user);

                // Built only after user data arrives, because the requested filter needs the
                // user's id.
                this.advertisementsRequestedPaging = AdvertisementsRequestPaging.CreateRequestedFilterPage(this.user.IdWeshareUser, "activityCategoryId");
                // The first published page (index defaults to 0) and the requested total load
                // concurrently. Both catch their own exceptions, so one failing does not stop the
                // other.
                await Task.WhenAll(
                    LoadActivitiesAsync(invalidateCache: true),
                    this.SetTotalRequestedCountAsync()
                );
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Dispatches by tab index. An index other than 0 or 1 completes without loading anything.
        /// </summary>
        public async Task LoadActivitiesAsync(int index = 0, bool invalidateCache = false)
        {
            switch (index)
            {
                case 0:
                    await this.LoadPublishedActivitiesAsync(invalidateCache);
                    break;
                
                case 1:
                    await this.LoadRequestedActivitiesAsync(invalidateCache);
                    break;

            }
        }

        private async Task SetTotalRequestedCountAsync()
        {
            try
            {
                // Uses a separate first-page paging object so the tab's own page position is left
                // untouched; only Total is read from the result.
                var advertisementsPaging =
                    AdvertisementsRequestPaging.CreateRequestedFilterPage(this.user.IdWeshareUser, "activityCategoryId");
                var requestedActivities = await this.advertisementService.GetRequestedAdvertisementsAsync(advertisementsPaging,
                    new ServiceConfiguration
                    {
                        UseCache = true,
                        InvalidateCache = true,
                        AvoidBackendExceptionHandling = true
                    });
                // A null response keeps the current count instead of resetting it to zero.
                this.RequestedCount = requestedActivities?.Total ?? this.RequestedCount;
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task LoadPublishedActivitiesAsync(bool invalidateCache = false)
        {
            try
            {
                // Cancels any list load still running for either tab, so a late reply from an
                // older search cannot land in the shared collection.
                this.activitySearchCts?.Cancel();
                this.activitySearchCts = new CancellationTokenSource();

                var serviceConfiguration = new ServiceConfiguration
                {
                    CancellationToken = this.activitySearchCts.Token,
                    UseCache = true,
                    InvalidateCache = invalidateCache,
                    AvoidBackendExceptionHandling = true
                };

                var advertisements = await this.advertisementService.GetPublishedAdvertisementsAsync(
                    this.advertisementsPublishedPaging, serviceConfiguration);

                // A null response leaves the list and counts as they were.
                if (advertisements == null)
                {
                    return;
                }

                // A missing Total becomes 0. That makes totalResultsNumber 0, so
                // ItemAppearingCommandHandler requests no further pages.
                this.PublishedCount = this.totalResultsNumber = advertisements.Total.GetValueOrDefault();

                if (advertisements.Results.IsNotNullOrEmpty())
                {
                    var publishedActivities = advertisements.Results.Select(MyAreaRequestItem.CreatePublishedActivityItem);
                
                    // Appends rather than replaces; RefreshDataAsync and TabIndexChangedAsync
                    // clear the list first when a fresh first page is wanted.
                    this.ActivityResults.AddRange(publishedActivities);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task LoadRequestedActivitiesAsync(bool invalidateCache = false)
        {
            try
            {
                this.activitySearchCts?.Cancel();
                this.activitySearchCts = new CancellationTokenSource();

                var serviceConfiguration = new ServiceConfiguration
                {
                    CancellationToken = this.activitySearchCts.Token,
                    UseCache = true,
                    InvalidateCache = invalidateCache,
                    AvoidBackendExceptionHandling = true
                };

                var requests = await this.advertisementService.GetRequestedAdvertisementsAsync(
                    this.advertisementsRequestedPaging, serviceConfiguration);

                if (requests == null)
                {
                    return;
                }

                // Same flow as the published load, but the count goes to RequestedCount and rows
                // are built as requested items.
                this.RequestedCount = this.totalResultsNumber = requests.Total.GetValueOrDefault();

                if (requests.Results.IsNotNullOrEmpty())
                {
                    var requestedActivities = requests.Results.Select(MyAreaRequestItem.CreateRequestedActivityItem);
                    this.ActivityResults.AddRange(requestedActivities);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task ActivityRemoveAsync(MyAreaRequestItem item)
        {
            try
            {
                object advertisementRemoved = null;
                // Awaited before either remove call, so the token step completes before a removal
                // request is sent.
                await this.advertisementService.CreateOrUpdateToken();
                // The endpoint follows the tab shown when removal runs: published rows are removed
                // by the advertisement's id, and requested rows by the item's own AdvertisementId.
                if (tabTapped == 0)
                {
                    advertisementRemoved = await this.advertisementService.RemoveAdvertisement(item.Advertisement.AdvertisementId);
                }
                else if (tabTapped == 1)
                {
                    advertisementRemoved = await this.advertisementService.RemoveRequest(item.AdvertisementId);
                }

                // A non-null reply counts as success. The row and count are then updated locally
                // instead of reloading, and the tab is flagged so the next switch to it
                // invalidates the cache.
                if (advertisementRemoved != null)
                {
                    this.ActivityResults.Remove(item);

                    if (tabTapped == 0)
                    {
                        this.PublishedCount--;

                        this.publishedActivitiesHasBeenModified = true;
                    }
                    else if (tabTapped == 1)
                    {
                        this.RequestedCount--;

                        this.requestedActivitiesHasBeenModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task NavigateToPublishActivityPageAsync(ActivityItem item)
        {
            try
            {
                // Ignores taps while another navigation is in progress, so two quick taps cannot
                // push two pages.
                if (!this.IsBusy)
                {
                    this.IsBusy = true;
                    var page = new WSPublishActivityPage
                    {
                        BindingContext = new WSPublishActivityViewModel(item)
                    };
                    await this.PushAsync(page);
                    // Marks published data as changed once the push completes, so returning to tab
                    // 0 through a tab switch reloads without the cache.
                    this.publishedActivitiesHasBeenModified = true;
                    this.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
                this.IsBusy = false;
            }
        }

        private async Task NavigateToMyAreaListPageAsync(MyAreaRequestItem nextTripRequestItem)
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.IsBusy = true;
                    var page = new WSMyAreaRequestListPage
                    {
                        BindingContext = new WSMyAreaRequestListViewModel(nextTripRequestItem.Advertisement)
                    };
                    
                    // IsBusy is cleared only after this awaited modal call returns, so taps stay
                    // ignored until then.
                    await WSRootPage.CurrentRootPage.ShowModalAsync(page);
                    
                    this.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
                this.IsBusy = false;
            }
        }

        private async Task NavigateToActivityResultsDetailPageAsync(MyAreaRequestItem item)
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.IsBusy = true;

                    // Expired advertisements get an error popup instead of the detail page, and
                    // IsBusy is reset on both paths.
                    if (!item.Advertisement.IsExpired)
                    {
                        var page = new WSActivityResultsDetailPage
                        {
                            BindingContext = new WSActivityResultsDetailViewModel(item)
                        };
                        await this.PushAsync(page);
                        this.publishedActivitiesHasBeenModified = true;
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(this.Navigation,
                            Comun.Localization.TextResources.popup_title_error,
                            Comun.Localization.TextResources.weshare_next_trips_trip_expired,
                            Comun.Utils.TypePopupEnum.ERROR);
                    }

                    this.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
                this.IsBusy = false;
            }
        }

        private async Task NavigateToMyAreaRemoveActivityPageAsync(MyAreaRequestItem item)
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.IsBusy = true;
                    var page = new WSMyAreaRemovePopupPage
                    {
                        BindingContext = new WSMyAreaRemovePopupViewModel(() => _ = this.ActivityRemoveAsync(item).ConfigureAwait(false))
                    };
                    
                    await WSRootPage.CurrentRootPage.ShowModalAsync(page);

                    this.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
                this.IsBusy = false;
            }
        }

        private async Task NavigateToMyAreaRemoveRequestPageAsync(MyAreaRequestItem item)
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.IsBusy = true;
                    var page = new WSMyAreaRemoveRequestPopupPage
                    {
                        BindingContext = new WSMyAreaRemoveRequestPopupViewModel(() => _ = this.ActivityRemoveAsync(item).ConfigureAwait(false))
                    };
                    
                    await WSRootPage.CurrentRootPage.ShowModalAsync(page);

                    this.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
                this.IsBusy = false;
            }
        }

        #endregion

        #region Events

        public async Task RefreshAsync()
        {
            // Wraps the reload so IsRefreshing is true for its whole duration.
            this.IsRefreshing = true;

            await this.RefreshDataAsync();

            this.IsRefreshing = false;
        }

        public async Task RefreshDataAsync()
        {
            // Only the visible tab is reset and reloaded, and always with the cache invalidated.
            this.ActivityResults?.Clear();
            
            if (tabTapped == 0)
            {
                this.advertisementsPublishedPaging.ResetPaging();
            }
            else if (tabTapped == 1)
            {
                // Requested paging is null-checked because it is assigned only after InitAsync
                // receives user data.
                this.advertisementsRequestedPaging?.ResetPaging();
            }

            await this.LoadActivitiesAsync(tabTapped, true);
        }

        private async Task TabIndexChangedAsync(int index)
        {
            // Set before loading so the load, later paging and removals all act on the newly
            // selected tab.
            tabTapped = index;
            this.ActivityResults?.Clear();

            if (index == 0)
            {
                this.advertisementsPublishedPaging.ResetPaging();
                // The cache is bypassed only when this tab's data changed since it was last shown.
                // The flag is then cleared.
                await this.LoadActivitiesAsync(index, this.publishedActivitiesHasBeenModified);
                this.publishedActivitiesHasBeenModified = false;
            }
            else if (index == 1)
            {
                this.advertisementsRequestedPaging?.ResetPaging();
                await this.LoadActivitiesAsync(index, this.requestedActivitiesHasBeenModified);
                this.requestedActivitiesHasBeenModified = false;
            }
        }

        /// <summary>
        /// Advances the current tab's page and appends it to the list. Because it goes through the
        /// same loaders, it also cancels any load still in flight.
        /// </summary>
        private async Task LoadMoreActivitiesAsync()
        {
            if (tabTapped == 0)
            {
                this.advertisementsPublishedPaging.NextPage();
            }
            else if (tabTapped == 1)
            {
                this.advertisementsRequestedPaging?.NextPage();
            }

            await this.LoadActivitiesAsync(tabTapped, true);
        }

        private void TabIndexChangedCommandHandler(int index)
        {
            _ = this.TabIndexChangedAsync(index).ConfigureAwait(false);
        }

        private void OnRefreshCommandHandler()
        {
            _ = this.RefreshAsync().ConfigureAwait(false);
        }

        private void ItemAppearingCommandHandler(MyAreaRequestItem item)
        {
            // Loads the next page when the third-from-last row appears and fewer rows than the
            // total are shown. With 20 rows and a total of 45, the row at index 17 triggers it.
            // With fewer than 3 rows the index is negative, ElementAtOrDefault returns null, and
            // the non-null item never matches.
            if (item != null && this.ActivityResults.Count() < this.totalResultsNumber && this.ActivityResults.ElementAtOrDefault(this.ActivityResults.Count() - 3) == item)
            {
                _ = this.LoadMoreActivitiesAsync().ConfigureAwait(false);
            }
        }

        private void OnItemTappedCommandHandler(MyAreaRequestItem item)
        {
            // Published rows open the modal list of requests for that advertisement; other rows
            // open the activity detail page.
            if (item.Advertisement.IsPublished)
            {
                _ = this.NavigateToMyAreaListPageAsync(item).ConfigureAwait(true);
            }
            else
            {
                _ = this.NavigateToActivityResultsDetailPageAsync(item).ConfigureAwait(true);
            }
        }

        private void OnEditCloneTappedCommandHandler(MyAreaRequestItem item)
        {
            if (item.Advertisement.IsExpired)
            {
                this.publishedActivitiesRefresh = true;
            }

            // Only published advertisements open the publish page, with the advertisement passed
            // in for editing. Tapping other rows navigates nowhere.
            if (item.Advertisement.IsPublished)
            {
                _ = this.NavigateToPublishActivityPageAsync(item.Advertisement).ConfigureAwait(false);
            }
        }

        private void OnRemoveTappedCommandHandler(MyAreaRequestItem item)
        {
            // An empty AdvertisementId selects the activity-removal popup, otherwise the
            // request-removal popup is shown. Which endpoint is called is decided later by
            // tabTapped.
            if (string.IsNullOrEmpty(item.AdvertisementId))
            {
                _ = this.NavigateToMyAreaRemoveActivityPageAsync(item).ConfigureAwait(false);
            }
            else
            {
                _ = this.NavigateToMyAreaRemoveRequestPageAsync(item).ConfigureAwait(false);
            }
        }
        
        #endregion
    }
}
