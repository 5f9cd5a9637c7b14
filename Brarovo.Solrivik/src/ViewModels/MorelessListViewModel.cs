/*
 * Shows a paged list of offers for one class type id and handles taps on them. Initialize loads
 * page 0 through IMorelessService only while the list is empty. The load-more command then moves
 * the same MorelessFilter forward one page at a time and appends the results, until an empty page
 * turns paging off. Refresh reloads from page 0 with the cache-invalidation flag set. Tapping an
 * offer opens a mail composer, a phone call or in-app navigation, depending on its URI scheme, and
 * the more-info command shows a modal download page for the offer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service.Model;
using System.Net.Http;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class MorelessListViewModel : BaseViewModel
    {
        #region Attributes

        IMorelessService morelessService = DependencyService.Get<IMorelessService>();

        /// <summary>
        /// Holds the page position shared by the first load and later page loads. LoadOffersAsync
        /// replaces it and LoadMoreOffersAsync advances it. LoadMoreOffersAsync only runs once
        /// OfferItems holds rows, and only LoadOffersAsync fills them, so the filter is set by
        /// then.
        /// </summary>
        MorelessFilter filter;
        /// <summary>
        /// Cleared when a page comes back empty and set again by each full reload, so scrolling
        /// past the end sends no more requests until the next refresh.
        /// </summary>
        bool canLoadMoreOffers = false;
        readonly long classTypeId;
        /// <summary>
        /// Passed to every fetch. RefreshAsync sets it to true and nothing in this class sets it
        /// back, so after the first refresh every later load, including page loads, passes true.
        /// </summary>
        bool invalidateCache = false;

        #endregion

        #region Properties

        public ICommand RefreshCommand { get; private set; }
        public ICommand LoadMoreOffersCommand { get; private set; }
        public ICommand GoToOfferCommand { get; private set; }
        public ICommand MoreInfoCommand { get; private set; }

        RangeEnabledObservableCollection<MorelessOfferItem> offerItems;
        public RangeEnabledObservableCollection<MorelessOfferItem> OfferItems
        {
            get => offerItems;
            set => SetProperty(ref offerItems, value);
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        ObservableCollection<MorelessCategory> availableCategories;
        public ObservableCollection<MorelessCategory> AvailableCategories
        {
            get => availableCategories;
            set => SetProperty(ref availableCategories, value);
        }

        string currentCategory;
        public string CurrentCategory
        {
            get => currentCategory;
            set => SetProperty(ref currentCategory, value);
        }

        string url;
        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        string titleRequired;
        public string TitleRequired
        {
            get => titleRequired;
            set => SetProperty(ref titleRequired, value);
        }

        #endregion

        #region Constructor

        public MorelessListViewModel(
            long classTypeId,
            string route,
            string title,
            string url) : base(null)
        {
            Url = url;
            this.classTypeId = classTypeId;
            this.offerItems = new RangeEnabledObservableCollection<MorelessOfferItem>();

            this.RefreshCommand = new Command(this.RefreshCommandHandler);
            this.LoadMoreOffersCommand = new Command(LoadMoreOffersCommandHandler);
            this.GoToOfferCommand = new Command<MorelessOfferItem>(GoToOfferCommandHandler);
            this.MoreInfoCommand = new Command<MorelessOfferItem>(MoreInfoCommandHandler);
        }

        #endregion

        #region Public methods

        public void Initialize()
        {
            // Loads only when there are no rows yet, so repeat calls keep the rows already loaded.
            if (OfferItems.IsNullOrEmpty())
            {
                LoadOffersAsync().ConfigureAwait(false);
            }
        }

        #endregion

        #region Private methods

        async Task LoadOffersAsync()
        {
            try
            {
                // Re-enabled before the fetch, so a reload after reaching the last page allows
                // paging again.
                canLoadMoreOffers = true;
                // A new filter restarts from page 0; reusing the old one would carry on from the
                // last page reached.
                this.filter = new MorelessFilter(this.classTypeId, 0);
                var offers = await this.morelessService.GetOffersListAsync(this.filter, this.invalidateCache);
                if (offers.IsNullOrEmpty())
                {
                    // An empty first page leaves an empty list, so the next call to Initialize
                    // tries the load again.
                    OfferItems?.Clear();
                    return;
                }
                // Replaces the whole collection with the first page, which drops rows appended by
                // earlier page loads.
                OfferItems = new RangeEnabledObservableCollection<MorelessOfferItem>(offers.Select(o => new MorelessOfferItem(o)));
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        async Task LoadMoreOffersAsync()
        {
            try
            {
                // Needs existing rows and paging still enabled. For example, after pages 0 and 1
                // return rows and page 2 returns none, the flag is cleared and later calls do
                // nothing.
                if (!OfferItems.IsNullOrEmpty() && canLoadMoreOffers)
                {
                    // The page is advanced before the request and is not stepped back when the
                    // result is empty or the request throws.
                    this.filter.IncrementPage();
                    var offers = await this.morelessService.GetOffersListAsync(this.filter, this.invalidateCache);

                    if (offers.IsNullOrEmpty())
                    {
                        this.canLoadMoreOffers = false;
                        return;
                    }
                    var extraOfferItems = offers.Select(o => new MorelessOfferItem(o));
                    OfferItems.AddRange(extraOfferItems);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        async Task GoToOfferAsync(MorelessOfferItem offer)
        {
            if (offer == null)
            {
                return;
            }

            var uri = offer.OfferUri;

            // A mailto URI is turned back into an address by joining its user-info part and its
            // host with '@'.
            if (uri.Scheme.IsEqual("mailto"))
            {
                PlatformService.SendEmail($"{uri.UserInfo}@{uri.Host}");
                return;
            }

            if (uri.Scheme.IsEqual("tel"))
            {
                // For a tel URI, the number is taken from the path part of the URI.
                PlatformService.MakeCall(uri.LocalPath);
                return;
            }

            // Any other scheme is handed to navigation as the full absolute URI.
            await NavigationServiceFacade.NavigateAsync(uri.AbsoluteUri, false, null).ConfigureAwait(false);
        }

        async Task MoreInfoAsync(MorelessOfferItem offer)
        {
            try
            {
                // A null offer throws here on offer.DownloadItem, and the catch below logs that
                // exception.
                var downloadPage = new DownloadPage()
                {
                    BindingContext = new DownloadViewModel(offer.DownloadItem, false)
                };

                await RootPage.Instance(null).ShowModalAsync(downloadPage);
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        async Task RefreshAsync()
        {
            this.IsRefreshing = true;
            this.invalidateCache = true;
            // LoadOffersAsync catches and logs its own exceptions, so the refreshing flag is still
            // cleared after a failed load.
            await LoadOffersAsync();
            this.IsRefreshing = false;
        }

        #endregion
        #region Commands handlers

        public void RefreshCommandHandler()
        {
            // Each command handler starts its async work without awaiting it, so the command
            // returns at once and the work completes later.
            RefreshAsync().ConfigureAwait(false);
        }

        void LoadMoreOffersCommandHandler()
        {
            LoadMoreOffersAsync().ConfigureAwait(false);
        }

        void GoToOfferCommandHandler(MorelessOfferItem offer)
        {
            GoToOfferAsync(offer).ConfigureAwait(false);
        }

        void MoreInfoCommandHandler(MorelessOfferItem offer)
        {
            MoreInfoAsync(offer).ConfigureAwait(false);
        }

        #endregion
    }
}
