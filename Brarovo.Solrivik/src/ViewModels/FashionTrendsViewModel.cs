/*
 * Shows a paged list of trend items under a fashion header. Initialization loads the header unless
 * one was passed in. The first load then builds a request from the configured hashtag structure id
 * and fetches the first page. LoadMoreElementsCommand advances that shared request and appends the
 * next page, while refresh resets it, clears the list and reloads with cache invalidation switched
 * on. isLoadingPage is set for the whole of each page fetch and stops refresh and load-more from
 * starting while a fetch runs. Choosing a section hands off to the navigation service, and tapping
 * a trend pushes a detail carousel built over the whole list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionTrendsViewModel : BaseViewModel, IFriendlyUrl
    {
        private readonly IFashionService fashionService = DependencyService.Get<IFashionService>();

        /// <summary>
        /// Passed to every service fetch. It starts false, is set true by the first refresh and is
        /// never reset, so every later fetch, including load-more, also asks to invalidate the
        /// cache.
        /// </summary>
        private bool invalidateCache = false;
        private FashionHeaderItem headerItem;
        private ObservableCollection<FashionDetailBase> fashionItemList;
        private bool isRefreshing;
        private bool isDataLoaded;
        private bool isLoadingPage;
        /// <summary>
        /// Shared paging state: created by the first load, advanced by load-more and reset by
        /// refresh. It stays null until the first load builds it, which RefreshDataAsync checks.
        /// </summary>
        private FashionRequest request;
        private readonly IFashionNavigationService fashionNavigationService;

        /// <summary>
        /// Only builds the commands. The other two constructors chain here, then set the navigation
        /// service and start the unawaited initial load.
        /// </summary>
        public FashionTrendsViewModel(bool invalidateCache) : base(null)
        {
            this.RefreshDataCommand = new Command(this.RefreshDataCommandHandler);
            this.LoadMoreElementsCommand = new Command(this.LoadMoreElementsCommandHandler);
            this.SectionChangedCommand = new Command(this.SectionChangedCommandHandler);
            this.OnTrendCommand = new Command<FashionTrendItem>(OnTrendCommandHandler);
        }

        public FashionTrendsViewModel() : this(false)
        {
            // NewInstance makes DependencyService return a fresh instance instead of the shared
            // one.
            this.fashionNavigationService = DependencyService.Get<IFashionNavigationService>(DependencyFetchTarget.NewInstance);
            this.InitializePageAsync().ConfigureAwait(false);
        }

        public FashionTrendsViewModel(FashionHeaderItem fashionHeaderItem, IFashionNavigationService fashionNavigationService) : this(false)
        {
            this.HeaderItem = fashionHeaderItem;
            this.fashionNavigationService = fashionNavigationService;
            this.InitializePageAsync().ConfigureAwait(false);
        }
        
        public FashionHeaderItem HeaderItem 
        {
            get => this.headerItem;
            set => this.SetProperty(ref this.headerItem, value);
        }

        public ObservableCollection<FashionDetailBase> FashionItemList 
        {
            get => this.fashionItemList;
            set => this.SetProperty(ref this.fashionItemList, value);
        }
        
        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set => this.SetProperty(ref this.isRefreshing, value);
        }

        public bool IsDataLoaded
        {
            get => this.isDataLoaded;
            set => this.SetProperty(ref this.isDataLoaded, value);
        }

        public bool HasMoreItems { get; private set; }

        public string FriendlyUrl { get; set; }
        
        public ICommand RefreshDataCommand {get;set;}
        
        public ICommand LoadMoreElementsCommand {get; set;}

        public ICommand SectionChangedCommand { get; }

        public ICommand OnTrendCommand { get; }

        public async Task InitializePageAsync()
        {
            // A header supplied through the constructor skips the header request.
            if(this.HeaderItem == null)
            {
                await this.LoadHeaderAsync();
            }
            if(this.FashionItemList == null)
            {
                // WhenAll over a single task simply awaits the first page load.
                await Task.WhenAll(new Task[]
                {
                    FirstLoadFashionPageAsync()
                });
            }
            // Tracking runs even when loading failed, because both helpers catch and log their own
            // errors.
            this.TrackPage();
        }
        
        private async Task LoadHeaderAsync()
        {
            try
            {
                var response = await this.fashionService.GetFashionHeaderAsync(new FashionHeaderRequest(), this.invalidateCache);
                if(response != null)
                {
                    var pageContent = response.ContentPage;
                    // The header is built only when the page has at least one content entry;
                    // otherwise HeaderItem stays null.
                    if(pageContent?.Content?.Count() > 0)
                    {
                        this.HeaderItem = new FashionHeaderItem(response);
                        this.HeaderItem.MarkSectionAsSelected(FashionSectionType.Trends);
                    }
                }
            }
            catch(Exception error)
            {
                this.log.WriteLine(error);
            }
        }

        private async Task FirstLoadFashionPageAsync()
        {
            try 
            {
                // The list is created before the configuration lookup. If that lookup throws, the
                // list exists but the request stays null, and refresh then returns early.
                this.FashionItemList = new ObservableCollection<FashionDetailBase>();
                var structureId = ConfigurationFacade.Configuration.Fashion["hashtagStructureId"].ToString();
                this.request = new FashionRequest(structureId);
                await LoadFashionPageAsync();
            }
            catch(Exception error)
            {
                this.log.WriteLine(error);
            }
        }
        
        private async Task LoadFashionPageAsync() 
        {
            this.isLoadingPage = true;
            try{
                var response = await this.fashionService.GetFashionPageAsync(this.request, this.invalidateCache);

                if(response != null) 
				{
                    if(response?.Content?.Count() > 0)
                    {
                        foreach (var fashionDetail in response?.Content)
                        {
                            // Entries are wrapped as FashionTrendItem and appended to the existing
                            // list, so pages accumulate.
                            this.FashionItemList.Add(new FashionTrendItem(fashionDetail));
                        }
                    }
                }
                // Only a full page means more may follow. With a page size of 20, 20 entries give
                // true and 13 give false; a null response compares null to the size, which gives
                // false.
                this.HasMoreItems = (response?.Content?.Count()) == GenericUtils.GetPageSize();
                this.IsDataLoaded = true;
            }
            catch(Exception error)
            {
                this.log.WriteLine(error);
            }
            finally
            {
                // Cleared whether the fetch succeeds or fails, so load-more and refresh are never
                // left blocked.
                this.isLoadingPage = false;
            }
        }

        private async Task RefreshDataAsync()
        {
            if(this.FashionItemList == null || this.request == null || this.isLoadingPage)
            {
                // Also clears IsRefreshing, so a refresh requested too early or during a fetch
                // finishes without doing anything.
                this.IsRefreshing = false;
                return;
            }
            this.IsRefreshing = true;
            // From here on, every fetch asks the service to invalidate its cache.
            this.invalidateCache = true;
            // Runs only once the first load created the list and request and no page load is in
            // flight.
            this.FashionItemList.Clear();
            // The request is reset before reloading so the cleared list is filled again from the
            // start of the paging.
            this.request.Reset();
            await this.LoadFashionPageAsync();
            this.IsRefreshing = false;
        }

        public void TrackPage()
        {
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), this.Title));
        }

        private string GetTrackUrl()
        {
            // Without a friendly URL, the route lookup is used and "/hashtag" is appended unless
            // the result already contains "hashtag".
            if(string.IsNullOrEmpty(this.FriendlyUrl))
            {
                string path = "/zhtaqc/trends";
                List<string> alternativeRoutes = new List<string> { path };
                string trackUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(path, alternativeRoutes, string.Empty);
                if (!trackUrl.Contains("hashtag"))
                {
                    trackUrl += "/hashtag";
                }
                return trackUrl;
            }
            else if(!this.FriendlyUrl.Contains("hashtag"))
            {
                // A friendly URL such as "/moda" becomes "/moda/hashtag"; one that already
                // contains "hashtag" is returned unchanged.
                return this.FriendlyUrl + "/" + "hashtag";
            }
            else 
            {
                 return this.FriendlyUrl;
            }
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                // Passes the current header, title and friendly URL to the navigation service;
                // failures are only logged.
                await this.fashionNavigationService.NavigateAsync(this.Navigation, this.HeaderItem, Title, FriendlyUrl);
            }
            catch(Exception error)
            {
                this.log.WriteLine(error);
            }
        }

        private async Task NavigateToFashionDetailPageAsync(FashionDetailBase fashionDetail)
        {
            if(fashionDetail == null)
            {
                return;
            }
            try
            {
                var showCloseIcon = true;
                // The carousel gets the whole list plus the tapped item, so it can move between
                // trends, along with the close-icon flag and this page's title.
                await this.Navigation.PushAsync(new FashionDetailCarouselPage 
                {
                    BindingContext = new FashionDetailsCarouselViewModel(this.FashionItemList, fashionDetail, this.FriendlyUrl, showCloseIcon)
                    {
                        Title = this.Title
                    }
                });
            }
            catch(Exception error)
            {
                this.log.WriteLine(error);
            }
        }
        
        private void LoadMoreElementsCommandHandler()
        {
            if(this.HasMoreItems && !this.isLoadingPage)
            {
                // Advances the page before loading; skipped while another page load is in flight.
                this.request.IncrementPage();
                // Not awaited. LoadFashionPageAsync sets isLoadingPage before its first await, so
                // a second trigger immediately after is already skipped.
                LoadFashionPageAsync().ConfigureAwait(false);
            }
        }

        private void RefreshDataCommandHandler()
        {
            this.RefreshDataAsync().ConfigureAwait(false);
        }

        private void SectionChangedCommandHandler()
        {
            this.NavigateToSectionAsync().ConfigureAwait(false);
        }

        private void OnTrendCommandHandler(FashionTrendItem element)
        {
            this.NavigateToFashionDetailPageAsync(element).ConfigureAwait(false);
        }
    }
}
