/*
 * Runs an activity search and pages through its results. Each public constructor creates its own
 * filter view model, takes its first terms from it (or from given terms) and loads the first page.
 * CreatePaging turns the current terms into an AdvertisementsPaging sorted by creation date,
 * newest first. LoadActivitiesAsync fetches the current page and appends it to ActivityResults.
 * Scrolling near the end advances the paging, pull-to-refresh resets it, and an applied filter
 * replaces the terms and rebuilds the paging from scratch.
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
    /// The activities found near the chosen place (or the online activities), with a free place,
    /// newest first, a page at a time; the filter page narrows them.
    /// </summary>
    public class WSActivityResultsViewModel : WSBaseViewModel
    {
        #region Members

        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private readonly Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();

        /// <summary>
        /// Created once per results view model and handed to the filter page each time it opens, so
        /// earlier choices are still there. Its apply callback is OnFilterApplied.
        /// </summary>
        private WSActivityFilterViewModel filterViewModel;
        /// <summary>
        /// The current search terms. CreatePaging reads them, and OnFilterApplied replaces them.
        /// </summary>
        private ActivityFilterTerms filterTerms;
        /// <summary>
        /// Holds the filter and the page position. It is rebuilt by LoadFirstPageAsync, reset by
        /// RefreshAsync and advanced by ItemAppearingCommandHandler.
        /// </summary>
        private AdvertisementsPaging advertisementsPaging;
        /// <summary>
        /// Token source of the latest request. Each new request cancels the token of the one before
        /// it.
        /// </summary>
        private CancellationTokenSource searchCts;
        /// <summary>
        /// Total reported by the last response, or 0 when it reports none.
        /// ItemAppearingCommandHandler uses it to stop asking for pages.
        /// </summary>
        private int totalResultsNumber;

        /// <summary>
        /// Supports AddRange, so a whole page of results is appended in one call.
        /// </summary>
        private RangeEnabledObservableCollection<ActivityItem> activityResults = new RangeEnabledObservableCollection<ActivityItem>();
        private string headerImage;
        private string placeSearchText;
        private string totalResults;
        private bool isRefreshing;
        private bool isOnlineActivity;

        #endregion

        #region Properties

        public RangeEnabledObservableCollection<ActivityItem> ActivityResults
        {
            get => activityResults;
            set => SetProperty(ref activityResults, value);
        }

        public string HeaderImage
        {
            get => headerImage;
            set => SetProperty(ref headerImage, value);
        }

        public string PlaceSearchText
        {
            get => placeSearchText;
            set => SetProperty(ref placeSearchText, value);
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

        public bool IsOnlineActivity
        {
            get => isOnlineActivity;
            set => SetProperty(ref isOnlineActivity, value);
        }

        #endregion

        #region Commands

        public ICommand ItemTappedCommand { get; }
        public ICommand ItemAppearingCommand { get; }
        public ICommand OnRefreshCommand { get; }
        public ICommand OnEditSearchButtonClickCommand { get; }
        public ICommand OnFilterButtonClickCommand { get; }

        #endregion

        #region Constructors

        private WSActivityResultsViewModel()
        {
            // Commands do not await their tasks. The async methods catch and log their own
            // exceptions.
            ItemTappedCommand = new Command<ActivityItem>(item => NavigateToDetailPageAsync(item).ConfigureAwait(false));
            ItemAppearingCommand = new Command<ActivityItem>(ItemAppearingCommandHandler);
            OnRefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            OnEditSearchButtonClickCommand = new Command(OnEditSearchButtonClickCommandHandler);
            OnFilterButtonClickCommand = new Command(() => NavigateToFilterPageAsync().ConfigureAwait(false));

            // WelcomeConfiguration.Welcome stays null until its LoadAsync has run; in that case
            // null is passed for the image.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsActivitiesSearch?.FirstOrDefault());
        }

        /// <summary>
        /// Activities near the place, of the subcategory when one was tapped; the terms, when
        /// given, come from an earlier filter.
        /// </summary>
        public WSActivityResultsViewModel(string placeSearchText, Place place, ActivityFilterTerms filterTerms, SubcategoryItem subcategory) : this()
        {
            PlaceSearchText = placeSearchText;
            filterViewModel = new WSActivityFilterViewModel(placeSearchText, place, subcategory, false, OnFilterApplied);
            // Without given terms, the terms come from the new filter: a MAP filter around the
            // place at its default 15 km, and at least one attendee.
            this.filterTerms = filterTerms ?? filterViewModel.CreateFilterTerms();
            // The filter loads its categories asynchronously, so they may not exist yet when
            // CreateFilterTerms runs. The tapped subcategory is therefore put on the terms
            // directly.
            if (filterTerms == null && subcategory != null)
            {
                this.filterTerms.SubcategoryKeys = new[] { subcategory.Key };
            }
            LoadFirstPageAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The online activities, or the activities with no place chosen.
        /// </summary>
        public WSActivityResultsViewModel(bool isOnline) : this()
        {
            // With isOnline the filter adds a CHECK on "online". Otherwise there is no place, so
            // no location filter is added at all.
            IsOnlineActivity = isOnline;
            filterViewModel = new WSActivityFilterViewModel(null, null, null, isOnline, OnFilterApplied);
            filterTerms = filterViewModel.CreateFilterTerms();
            LoadFirstPageAsync().ConfigureAwait(false);
        }

        #endregion

        #region Methods

        private void CreatePaging()
        {
            advertisementsPaging = new AdvertisementsPaging(new[] { new AdvertisementSorting("creationDate", "DESC") })
            {
                // The category comes from WeShare["activityCategoryId"]. Empty keywords are sent
                // as null, and AvailablesVacancies carries the attendee count from the terms.
                Filter = new AdvertisementFilter
                {
                    IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)["activityCategoryId"].ToString(),
                    AdvertisementFieldFilters = filterTerms.FilterList,
                    Keywords = string.IsNullOrEmpty(filterTerms.KeysWords) ? null : filterTerms.KeysWords,
                    SubcategoryKeys = filterTerms.SubcategoryKeys,
                    AvailablesVacancies = filterTerms.AttendesNumber
                }
            };
        }

        private async Task LoadFirstPageAsync()
        {
            // The paging is rebuilt from the current terms before the list is cleared. The fetch
            // invalidates the cache so that responses from earlier terms are not reused.
            CreatePaging();
            ActivityResults.Clear();
            await LoadActivitiesAsync(invalidateCache: true);
        }

        private async Task LoadActivitiesAsync(bool invalidateCache = false)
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
                // A null result leaves the list and the totals unchanged.
                if (result == null)
                {
                    return;
                }

                // For example, a Total of 42 shows as "42 " followed by the localized result text.
                totalResultsNumber = result.Total.GetValueOrDefault();
                TotalResults = string.Format("{0} {1}", totalResultsNumber, TextResources.weshare_generic_result_total);
                if (result.Results.IsNotNullOrEmpty())
                {
                    // Appended, not replaced, so the list grows as each further page arrives.
                    ActivityResults.AddRange(result.Results.Select(x => new ActivityItem(x)));
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            // The terms and the paging object are kept; only the position goes back to the first
            // page. Exceptions are caught inside LoadActivitiesAsync, so IsRefreshing is always
            // set back to false.
            IsRefreshing = true;
            ActivityResults.Clear();
            advertisementsPaging.ResetPaging();
            await LoadActivitiesAsync(invalidateCache: true);
            IsRefreshing = false;
        }

        private async Task NavigateToDetailPageAsync(ActivityItem item)
        {
            try
            {
                // IsBusy stops repeated taps from pushing the detail page more than once.
                if (item != null && !IsBusy)
                {
                    IsBusy = true;
                    await PushAsync(new WSActivityResultsDetailPage
                    {
                        BindingContext = new WSActivityResultsDetailViewModel(item)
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
                    // The filter view model gets this page's navigation, so the PopAsync it runs
                    // after Apply returns here.
                    filterViewModel.Navigation = Navigation;
                    await PushAsync(new WSActivityFilterPage { BindingContext = filterViewModel });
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
        /// The search starts again from its first page with the new terms.
        /// </summary>
        private void OnFilterApplied(ActivityFilterTerms terms)
        {
            filterTerms = terms;
            // An empty place text in the new terms keeps the text already shown.
            if (!string.IsNullOrEmpty(terms.OriginSearchText))
            {
                PlaceSearchText = terms.OriginSearchText;
            }
            LoadFirstPageAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Back to the search; the online activities are a section of their own, so there it
        /// opens the activity search.
        /// </summary>
        private void OnEditSearchButtonClickCommandHandler()
        {
            // With more than one page on the stack there is a search page to go back to. Otherwise
            // the root page switches to the activity search.
            if (Navigation.NavigationStack.Count > 1)
            {
                PopAsync().ConfigureAwait(false);
            }
            else
            {
                WSRootPage.NavigateTo(typeof(WSShareActivityPage));
            }
        }

        private void ItemAppearingCommandHandler(ActivityItem item)
        {
            // The next page is requested when the item third from the end appears and fewer items
            // are loaded than the total. For example, with 20 of 42 loaded, the item at index 17
            // triggers it. With fewer than three items the index is negative, ElementAtOrDefault
            // returns null, and no page is requested.
            if (item != null && ActivityResults.Count < totalResultsNumber
                && ActivityResults.ElementAtOrDefault(ActivityResults.Count - 3) == item)
            {
                advertisementsPaging.NextPage();
                // Each further page also invalidates the cache for its request.
                LoadActivitiesAsync(invalidateCache: true).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
