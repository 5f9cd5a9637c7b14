/*
 * Loads a paged list of landing items for one class type, category and tag, and turns taps on
 * items or their shortcuts into navigation. The constructor starts the first load without awaiting
 * it. LoadLandingsAsync resets the paging state and replaces LandingItems with page one. The
 * load-more command appends the following pages until the service returns nothing, tracking
 * progress in pagesAdvanced and canLoadMoreLandings. The refresh command sets invalidateCache,
 * which is then passed to every later service call of this instance, and reloads from the first
 * page while IsRefreshing is true.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class LandingViewModel : BaseViewModel
    {
        #region Attributes

        ILandingService landingeService = DependencyService.Get<ILandingService>();
        private LandingFilter filter;

        /// <summary>
        /// Cleared when a page comes back empty and set again by every full load. Load-more
        /// therefore stops at the end of the list until the next load or refresh.
        /// </summary>
        private bool canLoadMoreLandings;
        /// <summary>
        /// Number of pages already appended after the first one. The next load-more request is
        /// built with pagesAdvanced + 1 page increments.
        /// </summary>
        private int pagesAdvanced;
        /// <summary>
        /// False until the first refresh sets it. Nothing in this class sets it back, so every
        /// later load and page request passes true.
        /// </summary>
        private bool invalidateCache;

        private long classTypeId;
        private int categoryId;
        private long tagId;
        private string friendlyUrl;

        private RangeEnabledObservableCollection<LandingItem> landingItems;
        private bool isRefreshing;

        #endregion Attributes

        #region Properties

        public RangeEnabledObservableCollection<LandingItem> LandingItems
        {
            get => landingItems;
            set => SetProperty(ref landingItems, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        #endregion Properties

        #region Commands

        public ICommand LinkCommand { get; }
        public ICommand ShortcutLinkCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand LoadMoreLandingsCommand { get; }

        #endregion Commands

        #region Constructor

        public LandingViewModel(long classTypeId, int categoryId, long tagId, string friendlyUrl) : base(null)
        {
            this.classTypeId = classTypeId;
            this.categoryId = categoryId;
            this.tagId = tagId;
            this.friendlyUrl = friendlyUrl;

            //Init Commands
            LinkCommand = new Command<LandingItem>(LinkCommandHandler);
            ShortcutLinkCommand = new Command<ShortcutItem>(ShortcutCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            LoadMoreLandingsCommand = new Command(LoadMoreLandingsCommandHandler);

            //Init Landings
            LoadLandingsAsync().ConfigureAwait(false);
        }

        #endregion Constructor

        #region Methods

        private async Task LoadLandingsAsync()
        {
            // Paging state is reset before the request, so even if the reload fails, load-more
            // starts again from the page after the first.
            canLoadMoreLandings = true;
            pagesAdvanced = 0;
            filter = new LandingFilter(classTypeId, categoryId, tagId);

            try
            {
                var landings = await landingeService.GetListLandingAsync(filter, invalidateCache);

                if (landings.IsNullOrEmpty<Landing>())
                {
                    // On an empty result the existing list is cleared. Before the first successful
                    // load LandingItems is null, so the null-conditional skips it, and load-more
                    // does nothing because it needs a non-empty list.
                    LandingItems?.Clear();
                    return;
                }

                // A new collection is assigned rather than filled in place, so the binding is
                // notified through SetProperty.
                LandingItems = new RangeEnabledObservableCollection<LandingItem>(landings.Select(l => new LandingItem(l, friendlyUrl)));
            }
            catch (System.Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreLandingsAsync()
        {
            try
            {
                if (!LandingItems.IsNullOrEmpty() && canLoadMoreLandings)
                {
                    // The next page is requested on a separate filter, which replaces the current one
                    // only after the call succeeds.
                    var nextFilter = new LandingFilter(classTypeId, categoryId, tagId);
                    // Example: with pagesAdvanced at 0 the loop increments once and asks for the
                    // page after the first. On success pagesAdvanced becomes 1, so the next call
                    // increments twice. If the service throws, pagesAdvanced stays put and the
                    // same page is asked for again.
                    for (int i = 0; i <= pagesAdvanced; i++) nextFilter.IncrementPage();
                    var requestedLandings = await landingeService.GetListLandingAsync(nextFilter, invalidateCache);
                    filter = nextFilter;
                    pagesAdvanced++;

                    // An empty page still counts as advanced; its only effect is to stop further
                    // load-more requests.
                    if (requestedLandings.IsNullOrEmpty())
                    {
                        canLoadMoreLandings = false;
                        return;
                    }
                    LandingItems.AddRange(requestedLandings.Select(l => new LandingItem(l, friendlyUrl)));
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;

            invalidateCache = true;

            // IsRefreshing is reset only after the reload finishes. LoadLandingsAsync catches its
            // own errors, so the refresh indicator is cleared even when the service fails.
            await LoadLandingsAsync();

            IsRefreshing = false;
        }

        private void LinkCommandHandler(LandingItem landing)
        {
            // Items with a null or empty link are ignored.
            if (!string.IsNullOrEmpty(landing?.Link))
            {
                NavigationServiceFacade.NavigateAsync(landing.ToNavigationProperties()).ConfigureAwait(false);
            }
        }

        private void LoadMoreLandingsCommandHandler()
        {
            LoadMoreLandingsAsync().ConfigureAwait(false);
        }

        private void ShortcutCommandHandler(ShortcutItem shortcut)
        {
            if (LandingItems == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(shortcut?.Link))
            {
                return;
            }

            // Searches only the landings loaded so far for an Id matching the shortcut's
            // LandingId. A shortcut to a landing not yet paged in does nothing.
            var landing = LandingItems.FirstOrDefault(ld => ld?.Id != null && ld.Id.IsEqual(shortcut.LandingId));

            if (landing != null)
            {
                NavigationServiceFacade.NavigateAsync(landing.ToNavigationProperties(shortcut)).ConfigureAwait(false);
            }
        }

        private void RefreshCommandHandler() => RefreshAsync().ConfigureAwait(false);

        #endregion Methods
    }
}
