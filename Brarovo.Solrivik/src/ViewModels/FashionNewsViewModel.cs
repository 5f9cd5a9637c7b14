/*
 * Drives a paged list of fashion news entries. Construction wires four commands and starts
 * InitializePageAsync without awaiting it, which loads the header when none was supplied, builds
 * the list and the paging request from the configured news structure id, fetches the first page
 * and logs an analytics page view. Every fetch appends to one observable collection and sets
 * HasMoreItems when a full page came back. Load-more is guarded by its own flag, raised in the
 * command handler and lowered by LoadMorePageAsync. Refresh clears, resets paging and refetches
 * bypassing the cache, and tapping a news item opens a carousel over everything loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Pages;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionNewsViewModel : BaseViewModel, IFriendlyUrl
    {
        private IFashionService fashionService = DependencyService.Get<IFashionService>();
        
        /// <summary>
        /// Once RefreshDataAsync sets it, nothing here clears it, so later header and page fetches
        /// all pass true.
        /// </summary>
        private bool invalidateCache;
        
        #region Bindable Properties

        private FashionHeaderItem headerItem;
        public FashionHeaderItem HeaderItem
        {
            get => headerItem;
            set => SetProperty(ref headerItem, value);
        }

        private ObservableCollection<FashionDetailBase> fashionItemList;
        public ObservableCollection<FashionDetailBase> FashionItemList
        {
            get => fashionItemList;
            set => SetProperty(ref fashionItemList, value);
        }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        private bool isDataLoaded;
        public bool IsDataLoaded
        {
            get => isDataLoaded;
            set => SetProperty(ref isDataLoaded, value);
        }

        /// <summary>
        /// True only when the last completed fetch returned exactly GenericUtils.GetPageSize()
        /// items.
        /// </summary>
        public bool HasMoreItems { get; private set; }

        public string FriendlyUrl { get; set; }
        #endregion

        /// <summary>
        /// Guards only the load-more path; initial loads and refreshes neither set nor check it.
        /// </summary>
        private bool isLoadingMore;

        public ICommand RefreshDataCommand { get; set; }
        public ICommand LoadMoreElementsCommand { get; set; }
        public ICommand SectionChangedCommand { get; }
        public ICommand OnNewsCommand { get; }

        /// <summary>
        /// Null until FirstLoadFashionPageAsync builds it; refresh returns early while it is null.
        /// </summary>
        private FashionRequest request;

        private readonly IFashionNavigationService fashionNavigationService;

        /// <summary>
        /// Only creates the commands; the chaining constructors resolve navigation and start the
        /// load.
        /// </summary>
        public FashionNewsViewModel(bool a) : base(null)
        {
            RefreshDataCommand = new Command(RefreshDataCommandHandler);
            LoadMoreElementsCommand = new Command(LoadMoreElementsCommandHandler);
            SectionChangedCommand = new Command(SectionChangedCommandHandler);
            OnNewsCommand = new Command<FashionNewsItem>(OnNewsCommandHandler);
        }
        /// <summary>
        /// Resolves a new navigation service instance and starts loading without waiting; the
        /// loaders log their own failures.
        /// </summary>
        public FashionNewsViewModel() : this(false)
        {
            fashionNavigationService = DependencyService.Get<IFashionNavigationService>(DependencyFetchTarget.NewInstance);
            InitializePageAsync().ConfigureAwait(false);
        }
        /// <summary>
        /// A supplied header lets InitializePageAsync skip the header fetch.
        /// </summary>
        public FashionNewsViewModel(FashionHeaderItem fashionHeaderItem, IFashionNavigationService fashionNavigationService) : this(false)
        {
            HeaderItem = fashionHeaderItem;

            this.fashionNavigationService = fashionNavigationService;

            InitializePageAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The header is awaited before the list, TrackPage runs after the first page attempt, and
        /// a non-null list makes a second call skip reloading.
        /// </summary>
        public async Task InitializePageAsync()
        {
            if (HeaderItem == null)
                await LoadHeaderAsync();

            if (FashionItemList == null)
            {
                await Task.WhenAll(
                    FirstLoadFashionPageAsync());
            }

            TrackPage();
        }

        private async Task LoadHeaderAsync()
        {
            try
            {
                var fashionHeader = await fashionService.GetFashionHeaderAsync(new FashionHeaderRequest(), invalidateCache);
                // A header without content entries is ignored and HeaderItem stays null.
                if (fashionHeader != null && fashionHeader.ContentPage?.Content?.Count() > 0)
                {
                    HeaderItem = new FashionHeaderItem(fashionHeader);
                    // Highlights the news section as the active tab in the shared header.
                    HeaderItem.MarkSectionAsSelected(FashionSectionType.News);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task FirstLoadFashionPageAsync()
        {
            try
            {
                // Created before the fetch so bindings see an empty list and later pages append to
                // the same instance.
                FashionItemList = new ObservableCollection<FashionDetailBase>();
                // A missing key or non-dictionary configuration throws and is logged, leaving
                // request null so refresh does nothing and load-more stays off.
                request = new FashionRequest
                    (((Dictionary<string, object>)ConfigurationFacade.Configuration.Fashion)["newsStructureId"].ToString());

                await LoadFashionPageAsync();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadFashionPageAsync()
        {
            try
            {
                var response = await fashionService.GetFashionPageAsync(request, invalidateCache);

                if (response?.Content?.Count() > 0)
                {
                    foreach (var content in response?.Content)
                    {
                        FashionItemList.Add(new FashionNewsItem(content));
                    }
                }

                // A null response counts as 0; with a page size of 20, 20 items keep load-more on
                // and 7 turn it off.
                HasMoreItems = (response?.Content?.Count() ?? 0) == GenericUtils.GetPageSize();
                // Set after any completed fetch, including an empty one, but not when the call
                // throws.
                IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshDataAsync()
        {
            // Both flags are raised before the null check, so invalidateCache stays true even when
            // the early return below is taken.
            IsRefreshing = true;
            invalidateCache = true;
            
            if (FashionItemList == null || request == null)
            {
                IsRefreshing = false;
                return;
            }
            
            FashionItemList.Clear();
            
            // Resets paging so the refetch starts from the first page.
            request.Reset();
            
            await LoadFashionPageAsync();
            
            IsRefreshing = false;
        }

        public void TrackPage()
        {
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), Title));
        }

        private string GetTrackUrl()
        {
            // With no friendly URL, one is derived from the fixed trends route through the
            // analytics URL facade.
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var pageUrl = "/zhtaqc/trends";
                var baseUrl = new List<string> { pageUrl };
                var url = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(pageUrl, baseUrl, string.Empty);

                // Contains matches substrings, so "/a/b" becomes "/a/b/news" while "/a/newsroom"
                // stays unchanged.
                if (!url.Contains("news"))
                    url += "/news";

                return url;
            }

            if (!FriendlyUrl.Contains("news"))
                return FriendlyUrl + "/" + "news";

            return FriendlyUrl;
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                await fashionNavigationService.NavigateAsync(Navigation, HeaderItem, Title, FriendlyUrl);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToFashionDetailPageAsync(FashionDetailBase fashionDetail)
        {
            if (fashionDetail == null)
                return;

            try
            {
                // The carousel gets the full loaded list plus the tapped item, letting it page
                // across every news entry loaded so far.
                var viewModel = new FashionDetailsCarouselViewModel(FashionItemList, fashionDetail, FriendlyUrl, true)
                {
                    Title = Title
                };

                var page = new FashionDetailCarouselPage
                {
                    BindingContext = viewModel
                };

                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        
        #region Command Handlers

        private void LoadMoreElementsCommandHandler()
        {
            if (HasMoreItems && !isLoadingMore)
            {
                // The flag goes up synchronously before the page is advanced and the fetch starts,
                // so a second trigger arriving mid-fetch is ignored.
                isLoadingMore = true;
                request.IncrementPage();
                LoadMorePageAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// LoadFashionPageAsync catches and logs its own exceptions, and the finally clears
        /// isLoadingMore after success or failure alike, so load-more is never left blocked.
        /// </summary>
        private async Task LoadMorePageAsync()
        {
            try
            {
                await LoadFashionPageAsync();
            }
            finally
            {
                isLoadingMore = false;
            }
        }
        
        private void RefreshDataCommandHandler()
        {
            RefreshDataAsync().ConfigureAwait(false);
        }

        private void SectionChangedCommandHandler()
        {
            NavigateToSectionAsync().ConfigureAwait(false);
        }

        private void OnNewsCommandHandler(FashionNewsItem element)
        {
            NavigateToFashionDetailPageAsync(element).ConfigureAwait(false);
        }
        #endregion
    }
}
