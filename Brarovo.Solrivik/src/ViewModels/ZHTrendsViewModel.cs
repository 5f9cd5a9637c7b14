/*
 * Drives a trends article list: it loads a section header when none was supplied, fetches the
 * first page of articles for the section id read from configuration, appends further pages on
 * demand, and records an analytics page view. Both public constructors chain to the command-wiring
 * constructor and then start InitializeAsync without awaiting it, so loading finishes after
 * construction returns. The loaders share articlesRequest, which LoadArticlesAsync replaces and
 * LoadMoreArticlesAsync advances page by page. They also share invalidateCache, which RefreshAsync
 * sets before reloading. Load and navigation failures are written to the log rather than thrown.
 */
using System;
using System.Collections.Generic;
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
    public class ZHTrendsViewModel : BaseViewModel, IFriendlyUrl
    {
        #region Fields

        private readonly IZHNavigationService zhNavigationService;
        /// <summary>
        /// Resolved as the shared global instance by the field initializer, which runs before any
        /// constructor body.
        /// </summary>
        private readonly IZHService zhService = DependencyService.Get<IZHService>(DependencyFetchTarget.GlobalInstance);


        /// <summary>
        /// Passed to every service call; false until the first refresh, after which it stays true
        /// because nothing here clears it.
        /// </summary>
        private bool invalidateCache;
        /// <summary>
        /// Current paging state; each full load builds a new request, so a refresh starts over
        /// instead of continuing the old request's page count.
        /// </summary>
        private ZHArticlesRequest articlesRequest;
        private ZHHeaderItem zhHeaderItem;
        private bool isResfreshing;
        private ZHArticlePageItem zhArticlePageItem;

        #endregion
        #region Properties

        public string FriendlyUrl { get; set; }

        public ZHHeaderItem ZHHeaderItem
        {
            get { return zhHeaderItem; }
            set { SetProperty(ref zhHeaderItem, value); }
        }

        public bool IsRefreshing
        {
            get { return isResfreshing; }
            set { SetProperty(ref isResfreshing, value); }
        }

        public ZHArticlePageItem ZHArticlePageItem
        {
            get { return this.zhArticlePageItem; }
            set { SetProperty(ref zhArticlePageItem, value); }
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand { get; private set; }

        public ICommand ItemTappedCommand { get; private set; }

        public ICommand LoadMoreDataCommand { get; set; }

        public ICommand SectionChangedCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the four commands; the other constructors chain here first so the commands exist
        /// before loading starts. Used alone, it sets no navigation service and starts no load.
        /// </summary>
        public ZHTrendsViewModel(bool a) : base(null)
        {
            this.RefreshCommand = new Command(RefreshCommandHandler);
            this.ItemTappedCommand = new Command<ZHArticleItem>(ItemTapped);
            this.LoadMoreDataCommand = new Command(LoadMoreDataCommandHandler);
            this.SectionChangedCommand = new Command(this.SectionChangedCommandHandler);

        }

        /// <summary>
        /// Gets a fresh navigation service instance and starts loading; the returned task is
        /// discarded, so an exception escaping InitializeAsync is not observed here.
        /// </summary>
        public ZHTrendsViewModel() : this(false)
        {
            zhNavigationService = DependencyService.Get<IZHNavigationService>(DependencyFetchTarget.NewInstance);

            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// With a header supplied, InitializeAsync skips the header request and goes straight to
        /// the articles.
        /// </summary>
        public ZHTrendsViewModel(ZHHeaderItem zhHeaderItem, IZHNavigationService zhNavigationService) : this(false)
        {
            this.ZHHeaderItem = zhHeaderItem;
            this.zhNavigationService = zhNavigationService;

            InitializeAsync().ConfigureAwait(false);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Loads the header only when none is set, then the articles, then tracks the page. Because
        /// a refresh leaves an existing header in place, a refresh refetches only the articles.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (zhHeaderItem == null)
            {
                await LoadZHHeaderAsync();
            }

            await Task.WhenAll(LoadArticlesAsync());

            this.TrackPage();
        }


        #endregion

        #region Private methods

        private async Task LoadZHHeaderAsync()
        {
            try
            {
                var header = await zhService.GetHeaderAsync(new ZHHeaderRequest(), invalidateCache);

                if (header != null)
                {
                    this.ZHHeaderItem = new ZHHeaderItem(header);

                    this.ZHHeaderItem.MarkSectionAsSelected(ZHSectionType.Trends);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task LoadArticlesAsync()
        {
            // articlesRequest is replaced before the fetch, so a failed fetch still resets paging;
            // on any exception ZHArticlePageItem keeps its previous value, which stays null if the
            // first load fails.
            try
            {
                var configurationTrendsSectionId = Comun.Services.ConfigurationFacade.Configuration.ZH["trendsSectionId"].ToString();
                articlesRequest = new ZHArticlesRequest(configurationTrendsSectionId);

                var articlePageContent = await this.zhService.GetArticlesAsync(this.articlesRequest, invalidateCache);
                // Builds a new page item from the first page and the request's Count, replacing
                // any list shown before.
                this.ZHArticlePageItem = new ZHArticlePageItem(articlePageContent, this.articlesRequest.Count);
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task LoadMoreArticlesAsync()
        {
            try
            {
                // Does nothing when the first load left no page item or the page item reports no
                // more items.
                if (this.ZHArticlePageItem != null && this.ZHArticlePageItem.HasMoreItems)
                {
                    // The page number advances before the fetch and stays advanced if the fetch
                    // throws, so the next call moves on to the following page.
                    this.articlesRequest.IncrementPage();

                    // Held in a local so the results go to the item that was current when the
                    // request started, even if a refresh swaps ZHArticlePageItem during the await.
                    var articlePageItem = this.ZHArticlePageItem;
                    var articleContent = await this.zhService.GetArticlesAsync(this.articlesRequest, invalidateCache);

                    articlePageItem.Add(articleContent, this.articlesRequest.Count);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;

            // Set before InitializeAsync so the header and article requests of this load, and of
            // every later one, pass true.
            invalidateCache = true;

            await InitializeAsync();

            IsRefreshing = false;
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                // Hands the header, title and friendly URL to the navigation service; a null
                // service or a failed navigation ends up in the log.
                await this.zhNavigationService.NavigateAsync(this.Navigation, this.ZHHeaderItem, this.Title, this.FriendlyUrl);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private string GetTrackUrl()
        {
            // With no friendly URL, a URL is derived from the fixed route through the analytics
            // facade and then made to name trends.
            if (string.IsNullOrEmpty(this.FriendlyUrl))
            {
                var url = "/zhtaqc/trends";
                var routes = new List<string>
                {
                    "/zhtaqc"
                };
                var trackingUrl = Services.FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, string.Empty);
                // Contains is a plain substring test, so a URL already holding "trends" anywhere
                // is left unchanged.
                if (!trackingUrl.Contains("trends"))
                {
                    trackingUrl += "/trends";
                }

                return trackingUrl;
            }

            // For example, "/news" becomes "/news/trends", while "/news/trends" is returned as is.
            if (!this.FriendlyUrl.Contains("trends"))
            {
                return this.FriendlyUrl + "/" + "trends";
            }

            return this.FriendlyUrl;
        }

        /// <summary>
        /// Records a page view with the derived URL and the page title; InitializeAsync calls it at
        /// the end of every run, so each refresh records another view.
        /// </summary>
        public void TrackPage()
        {
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(this.GetTrackUrl(), this.Title));
        }

        #endregion

        #region EvenHandlers

        private void ItemTapped(ZHArticleItem zhTrendItem)
        {
            if (zhTrendItem == null)
            {
                return;
            }

            try
            {
                // An item whose StructureId matches the configured newArticleStructureId opens the
                // new detail page; an empty or different id opens the old one. Both pages get this
                // view model's title and friendly URL.
                if (!string.IsNullOrEmpty(zhTrendItem.StructureId) && 
                    zhTrendItem.StructureId.Equals(Comun.Services.ConfigurationFacade.Configuration.ZH["newArticleStructureId"].ToString()))
                {
                    // The push is not awaited, so the handler returns at once and the try covers
                    // only building the page and starting the push.
                    this.Navigation.PushAsync(new ZHArticleDetailPage
                    {
                        BindingContext = new ZHArticleDetailViewModel(zhTrendItem)
                        {
                            Title = this.Title,
                            FriendlyUrl = this.FriendlyUrl
                        }
                    }).ConfigureAwait(false);
                }
                else
                {
                    this.Navigation.PushAsync(new ZHOldArticleDetailPage
                    {
                        BindingContext = new ZHOldArticleDetailViewModel(zhTrendItem)
                        {
                            Title = this.Title,
                            FriendlyUrl = this.FriendlyUrl
                        }
                    }).ConfigureAwait(false);
                }              
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private void LoadMoreDataCommandHandler()
        {
            // Starts the load without waiting; LoadMoreArticlesAsync logs its own errors.
            this.LoadMoreArticlesAsync().ConfigureAwait(false);
        }

        private void RefreshCommandHandler()
        {
            this.RefreshAsync().ConfigureAwait(false);
        }

        private void SectionChangedCommandHandler()
        {
            this.NavigateToSectionAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
