/*
 * Drives a two-tab list of the user's upcoming carpooling trips: tab 0 shows advertisements the
 * user published, and tab 1 shows requests the user made. The constructor starts InitAsync, which
 * loads the user, builds one paging object per tab, then fetches the first published page
 * alongside the requested total. Tab changes, pull-to-refresh and scrolling all go through
 * LoadTripsAsync, which appends to the one shared TripsResults, so callers wanting a fresh list
 * clear it and reset that tab's paging first. Edits and removals mark a tab as modified so that
 * its next tab switch reloads with the cache invalidated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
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
    public class WSNextTripsViewModel : WSBaseViewModel
    {
        #region DependencyInjection

        readonly IAdvertisementService advertisementService;
        readonly Service.IConfigurationService configurationService;

        #endregion DependencyInjection

        #region Private fields

        string headerImage;
        bool isRefreshing;

        /// <summary>
        /// One list is shared by both tabs, and loads only append to it, so it holds whatever the
        /// last loads for the current tab produced.
        /// </summary>
        RangeEnabledObservableCollection<NextTripRequestItem> tripsResults;
        string totalResults;
        /// <summary>
        /// These are per-tab totals from the service; removals and rejections decrement them
        /// locally instead of reloading.
        /// </summary>
        int publishedCount;
        int requestedCount;
        /// <summary>
        /// Holds the total reported by the most recent load of either tab;
        /// ItemAppearingCommandHandler compares the loaded count against it to decide whether more
        /// pages exist.
        /// </summary>
        int totalResultsNumber;
        WeshareUserItem user;
        /// <summary>
        /// Both paging objects stay null until InitAsync succeeds; RefreshAsync and
        /// TabIndexChangedAsync return early while either is null.
        /// </summary>
        AdvertisementsPaging advertisementsPublishedPaging;
        AdvertisementsRequestPaging advertisementsRequestedPaging;
        /// <summary>
        /// Current tab index, 0 for published and 1 for requested; any other value loads nothing
        /// and makes a removal change nothing in the list.
        /// </summary>
        int tabTapped;
        /// <summary>
        /// Shared by published and requested loads: each load cancels the previous source's token
        /// before creating a new one, so an older search still in flight on either tab is signalled
        /// to cancel when a newer one starts.
        /// </summary>
        CancellationTokenSource tripSearchCts;
        /// <summary>
        /// Set when this view model changes a tab's data; TabIndexChangedAsync passes the flag as
        /// invalidateCache for that tab and then clears it.
        /// </summary>
        bool publishedTripsHasBeenModified = false;
        bool requestedTripsHasBeenModified = false;

        #endregion Private fields

        #region Public properties
        public string HeaderImage
        {
            get { return headerImage; }
            set { SetProperty(ref headerImage, value); }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        public RangeEnabledObservableCollection<NextTripRequestItem> TripsResults
        {
            get { return tripsResults; }
            set { SetProperty(ref tripsResults, value); }
        }

        public string TotalResults
        {
            get { return totalResults; }
            set { SetProperty(ref totalResults, value); }
        }

        public int PublishedCount
        {
            get { return publishedCount; }
            set { SetProperty(ref publishedCount, value); }
        }

        public int RequestedCount
        {
            get { return requestedCount; }
            set { SetProperty(ref requestedCount, value); }
        }

        public ICommand OnTabIndexChangedCommand { get; }

        public ICommand ItemTappedCommand { get; }

        public ICommand OnRefreshCommand { get; }

        public ICommand ItemAppearingCommand { get; }

        public ICommand OnEditTappedCommand { get; }

        public ICommand OnRemoveTappedCommand { get; }

        public ICommand OnConfirmExpressButtonClickCommand { get; }

        public ICommand OnRejectedExpressButtonClickCommand { get; }

        #endregion Public properties


        #region Constructors

        public WSNextTripsViewModel()
        {
            advertisementService = DependencyService.Get<IAdvertisementService>(DependencyFetchTarget.GlobalInstance);
            configurationService = DependencyService.Get<Service.IConfigurationService>(DependencyFetchTarget.GlobalInstance);

            OnTabIndexChangedCommand = new Command<int>(TabIndexChangedCommandHandler);

            OnRefreshCommand = new Command(OnRefreshCommandHandler);

            ItemAppearingCommand = new Command<NextTripRequestItem>(ItemAppearingCommandHandler);

            ItemTappedCommand = new Command<NextTripRequestItem>(OnItemTappedCommandHandler);

            OnEditTappedCommand = new Command<NextTripRequestItem>(OnEditTappedCommandHandler);

            OnRemoveTappedCommand = new Command<NextTripRequestItem>(OnRemoveTappedCommandHandler);

            OnConfirmExpressButtonClickCommand = new Command<NextTripRequestItem>(OnConfirmExpressClickCommandHandler);

            OnRejectedExpressButtonClickCommand = new Command<NextTripRequestItem>(OnRejectExpressClickCommandHandler);

            // Uses the first configured next-journeys image; if the configuration or its list is
            // missing or empty, null is what gets passed to GetWelcomeImageURL.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsCarpoolingNextJourneys?.FirstOrDefault());

            // Created before InitAsync starts, so loads can append to it and handlers can clear it
            // right away.
            TripsResults = new RangeEnabledObservableCollection<NextTripRequestItem>();

            // Not awaited: the constructor returns at once, and InitAsync's own try/catch logs any
            // failure.
            InitAsync().ConfigureAwait(false);
        }

        private async Task InitAsync()
        {
            try
            {
                var weshareUser = await configurationService.GetUserDataAsync();
                user = new WeshareUserItem(weshareUser);
                // The requested paging needs the user id, so the user is loaded first; if
                // GetUserDataAsync throws, both paging fields stay null and nothing is loaded.
                advertisementsPublishedPaging = AdvertisementsPaging.CreatePublishedFilterPage("carpoolingCategoryId");
                advertisementsRequestedPaging = AdvertisementsRequestPaging.CreateRequestedFilterPage(user.IdWeshareUser, "carpoolingCategoryId");

                // The published list (tab 0, the initial tab) and the requested total load in
                // parallel; the count query takes no cancellation token, so a load started
                // meanwhile cannot cancel it.
                await Task.WhenAll(LoadTripsAsync(0, invalidateCache: true), SetTotalRequestedCountAsync());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion Constructors

        #region Functions

        private async Task LoadTripsAsync(int index = 0, bool invalidateCache = false)
        {
            // Dispatches on the tab index; indexes other than 0 and 1 match no case and load
            // nothing.
            switch (index)
            {
                case 0:
                    await LoadPublishedTripsAsync(invalidateCache);
                    break;
                case 1:
                    await LoadRequestedTripsAsync(invalidateCache);
                    break;
            }
        }

        private async Task SetTotalRequestedCountAsync()
        {
            try
            {
                // A separate paging object keeps this count query from moving
                // advertisementsRequestedPaging's page position.
                var requestedAdvertForCount = AdvertisementsRequestPaging.CreateRequestedFilterPage(user.IdWeshareUser, "carpoolingCategoryId");

                var requestedAdvertsCount = new ServiceConfiguration
                {
                    UseCache = true,
                    InvalidateCache = true,
                    AvoidBackendExceptionHandling = true
                };

                var result = await advertisementService.GetRequestedAdvertisementsAsync(requestedAdvertForCount, requestedAdvertsCount);
                // A null result keeps the previous RequestedCount instead of resetting it to zero.
                RequestedCount = result?.Total ?? RequestedCount;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadPublishedTripsAsync(bool invalidateCache = false)
        {
            try
            {
                tripSearchCts?.Cancel();
                tripSearchCts = new CancellationTokenSource();

                var serviceConfiguration = new ServiceConfiguration
                {
                    CancellationToken = tripSearchCts.Token,
                    UseCache = true,
                    InvalidateCache = invalidateCache,
                    AvoidBackendExceptionHandling = true
                };

                var pAdvertResult = await advertisementService.GetPublishedAdvertisementsAsync(advertisementsPublishedPaging, serviceConfiguration);

                if (pAdvertResult == null)
                {
                    // A null result leaves both the counts and the list unchanged.
                    return;
                }

                // A missing Total becomes 0; with a total of 0, ItemAppearingCommandHandler never
                // asks for another page.
                PublishedCount = totalResultsNumber = pAdvertResult.Total.GetValueOrDefault();

                if (pAdvertResult.Results.IsNotNullOrEmpty())
                {
                    var tripResultsInTile = pAdvertResult.Results.Select(NextTripRequestItem.CreatePublishedTrip);

                    // Appends rather than replaces, so callers clear the list before loading page
                    // one; if cancellation or a service failure surfaces as an exception, it is
                    // logged and the list is left as it was.
                    TripsResults.AddRange(tripResultsInTile);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadRequestedTripsAsync(bool invalidateCache = false)
        {
            try
            {
                tripSearchCts?.Cancel();
                tripSearchCts = new CancellationTokenSource();

                var serviceConfiguration = new ServiceConfiguration
                {
                    CancellationToken = tripSearchCts.Token,
                    UseCache = true,
                    InvalidateCache = invalidateCache,
                    AvoidBackendExceptionHandling = true
                };

                var pAdvertResult = await advertisementService.GetRequestedAdvertisementsAsync(advertisementsRequestedPaging, serviceConfiguration);

                if (pAdvertResult == null)
                {
                    return;
                }

                // Same flow as the published load, except the total goes to RequestedCount and
                // items are built with CreateRequestedTripItem.
                RequestedCount = totalResultsNumber = pAdvertResult.Total.GetValueOrDefault();

                if (pAdvertResult.Results.IsNotNullOrEmpty())
                {
                    var tripResultsInTile = pAdvertResult.Results.Select(NextTripRequestItem.CreateRequestedTripItem);

                    TripsResults.AddRange(tripResultsInTile);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task TripRemoveAsync(NextTripRequestItem item)
        {
            try
            {
                object advertisementRemoved = null;

                // The token is created or refreshed before either removal call is made.
                await advertisementService.CreateOrUpdateToken();

                // The current tab picks the call: a published item is removed by its
                // Advertisement's id, a requested item by the item's own AdvertisementId.
                if (tabTapped == 0)
                {
                    advertisementRemoved = await advertisementService.RemoveAdvertisement(item.Advertisement.AdvertisementId);
                }
                else if (tabTapped == 1)
                {
                    advertisementRemoved = await advertisementService.RemoveRequest(item.AdvertisementId);
                }

                // Only a non-null result counts as success; the item is then removed locally, the
                // tab's count is decremented (PublishedCount 5 becomes 4), and the modified flag
                // makes the next switch to that tab reload with cache invalidation.
                if (advertisementRemoved != null)
                {
                    TripsResults.Remove(item);

                    if (tabTapped == 0)
                    {
                        PublishedCount--;
                        publishedTripsHasBeenModified = true;
                    }
                    else if (tabTapped == 1)
                    {
                        RequestedCount--;
                        requestedTripsHasBeenModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToPublishTravelPageAsync(ShareCarItem item)
        {
            try
            {
                // IsBusy makes repeated taps do nothing while a navigation is running; it is reset
                // after the awaited work and again in the catch.
                if (!IsBusy)
                {
                    IsBusy = true;

                    var page = new WSPublishCarTravelPage()
                    {
                        BindingContext = new WSPublishCarTravelViewModel(item)
                    };

                    await PushAsync(page);

                    // Marks published trips as modified once the push returns, whether or not
                    // anything was saved, so the next switch to tab 0 reloads with the cache
                    // invalidated.
                    publishedTripsHasBeenModified = true;

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task NavigateToNextTripsListPageAsync(NextTripRequestItem nextTripRequestItem)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    var page = new WSNextTripsRequestListPage()
                    {
                        BindingContext = new WSNextTripsRequestListViewModel(nextTripRequestItem.Advertisement)
                    };

                    // Shows the requests for this published advertisement as a modal page.
                    await WSRootPage.CurrentRootPage.ShowModalAsync(page);

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task NavigateToCarResultPageAsync(NextTripRequestItem item)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    // An expired advertisement gets an error popup instead of the detail page.
                    if (!item.Advertisement.IsExpired)
                    {
                        var page = new WSShareCarResultDetailPage()
                        {
                            BindingContext = new WSShareCarResultDetailViewModel(item.Advertisement, false)
                        };

                        await PushAsync(page);
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_next_trips_trip_expired, TypePopupEnum.ERROR, false);
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task NavigateToTripsRemovePageAsync(NextTripRequestItem item)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    // The popup receives a callback that starts TripRemoveAsync without awaiting
                    // it, so the removal runs outside the IsBusy guard, and IsBusy is reset once
                    // the modal call returns.
                    var nextTripsRemoveViewModel = new WSNextTripsRemovePopupViewModel(() =>
                                                                                       {
                                                                                           TripRemoveAsync(item).ConfigureAwait(false);
                                                                                       });

                    var page = new WSNextTripsRemovePopupPage()
                    {
                        BindingContext = nextTripsRemoveViewModel
                    };

                    await WSRootPage.CurrentRootPage.ShowModalAsync(page);

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task ConfirmExpressAsync(NextTripRequestItem nextTripRequestItem)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    var serviceConfiguration = new ServiceConfiguration
                    {
                        AvoidBackendExceptionHandling = true
                    };

                    // Only AvoidBackendExceptionHandling is set here, so the cache and
                    // cancellation options are not used; a null result is treated as failure and
                    // shown as an error popup.
                    var confirmed = await advertisementService.SendConfirmRequest(nextTripRequestItem.AdvertisementId, serviceConfiguration);

                    if (confirmed != null)
                    {
                        // Clears before reloading because the load appends; paging is reset
                        // here, so the reload starts from the first page.
                        TripsResults.Clear();
                        advertisementsRequestedPaging.ResetPaging();
                        // LoadRequestedTripsAsync also sets RequestedCount from the reloaded
                        // total, so no local decrement is needed.
                        await LoadRequestedTripsAsync(invalidateCache: true);
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_confirm_error, TypePopupEnum.ERROR, false);
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task RejectExpressAsync(NextTripRequestItem item)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    // Uses RemoveRequest as a tab-1 removal does, but without calling
                    // CreateOrUpdateToken first; on success the item is dropped locally and
                    // RequestedCount is decremented instead of reloading.
                    var rejected = await advertisementService.RemoveRequest(item.AdvertisementId);

                    if (rejected != null)
                    {
                        TripsResults.Remove(item);
                        RequestedCount--;
                        requestedTripsHasBeenModified = true;
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error, TypePopupEnum.ERROR, false);
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task RefreshAsync()
        {
            // Before InitAsync finishes, the paging objects are null; IsRefreshing is reset so the
            // refresh indicator does not stay on.
            if (advertisementsPublishedPaging == null || advertisementsRequestedPaging == null)
            {
                IsRefreshing = false;
                return;
            }

            IsRefreshing = true;
            // Only the current tab's paging is reset, then that tab's first page is reloaded with
            // the cache invalidated.
            TripsResults?.Clear();

            if (tabTapped == 0)
            {
                advertisementsPublishedPaging.ResetPaging();
            }
            else if (tabTapped == 1)
            {
                advertisementsRequestedPaging.ResetPaging();
            }

            await LoadTripsAsync(tabTapped, invalidateCache: true);

            IsRefreshing = false;
        }


        private async Task TabIndexChangedAsync(int index)
        {
            // Stored before the null check, so a refresh after initialisation targets the tab the
            // user chose.
            tabTapped = index;

            if (advertisementsPublishedPaging == null || advertisementsRequestedPaging == null)
            {
                return;
            }

            TripsResults?.Clear();

            if (index == 0)
            {
                advertisementsPublishedPaging.ResetPaging();
                // The cache is invalidated only if this tab changed since it was last shown. For
                // example, removing a published trip, switching to tab 1 and back to 0 reloads tab
                // 0 with invalidateCache true, then clears the flag.
                await LoadTripsAsync(index, invalidateCache: publishedTripsHasBeenModified);
                publishedTripsHasBeenModified = false;
            }
            else if (index == 1)
            {
                advertisementsRequestedPaging.ResetPaging();
                await LoadTripsAsync(index, invalidateCache: requestedTripsHasBeenModified);
                requestedTripsHasBeenModified = false;
            }
        }

        /// <summary>
        /// Advances the current tab's page and appends the next page; this load always invalidates
        /// the cache.
        /// </summary>
        private async Task LoadMoreTripsAsync()
        {
            if (tabTapped == 0)
            {
                advertisementsPublishedPaging.NextPage();
            }
            else if (tabTapped == 1)
            {
                advertisementsRequestedPaging.NextPage();
            }

            await LoadTripsAsync(tabTapped, invalidateCache: true);
        }
        
        #endregion Functions

        #region Handlers
        
        private void TabIndexChangedCommandHandler(int index)
        {
            TabIndexChangedAsync(index).ConfigureAwait(false);
        }

        private void OnRefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        private void ItemAppearingCommandHandler(NextTripRequestItem item)
        {
            // Loads the next page when the item third from the end appears and fewer items are
            // loaded than the last total. For example, with 20 loaded of 45, the item at index 17
            // triggers a load. With fewer than 3 items the index is negative, ElementAtOrDefault
            // returns null, and nothing loads.
            if (item != null && TripsResults?.Count() < totalResultsNumber
                && TripsResults?.ElementAtOrDefault(TripsResults.Count() - 3) == item)
            {
                LoadMoreTripsAsync().ConfigureAwait(false);
            }
        }

        private void OnConfirmExpressClickCommandHandler(NextTripRequestItem item)
        {
            ConfirmExpressAsync(item).ConfigureAwait(false);
        }

        private void OnRejectExpressClickCommandHandler(NextTripRequestItem item)
        {
            RejectExpressAsync(item).ConfigureAwait(false);
        }

        private void OnItemTappedCommandHandler(NextTripRequestItem item)
        {
            // Published advertisements open their request list; any other item opens the trip
            // detail page or the expired-trip error.
            if (item.Advertisement.IsPublished)
            {
                NavigateToNextTripsListPageAsync(item).ConfigureAwait(true);
            }
            else
            {
                NavigateToCarResultPageAsync(item).ConfigureAwait(true);
            }
        }

        private void OnEditTappedCommandHandler(NextTripRequestItem item)
        {
            // Only published trips can be edited; taps on any other item are ignored.
            if (item.Advertisement.IsPublished)
            {
                NavigateToPublishTravelPageAsync(item.Advertisement).ConfigureAwait(false);
            }
        }

        private void OnRemoveTappedCommandHandler(NextTripRequestItem item)
        {
            NavigateToTripsRemovePageAsync(item).ConfigureAwait(false);
        }
        
        #endregion Handlers

    }
}
