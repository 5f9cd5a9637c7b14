/*
 * Backs the sustainability section: it loads the shared header if none was supplied, loads a paged
 * article list for the configured sustainability section id, and records a page view. The two
 * constructors that start loading call InitializeAsync without awaiting it, and a refresh reruns
 * it with cache invalidation switched on. The article request is kept between calls so load-more
 * can advance its page, and a flag stops load-more calls from overlapping. Taps open article
 * detail pages, and the section command hands navigation to the navigation service.
 */
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZHSustainabilityViewModel : BaseViewModel, IFriendlyUrl
    {
        readonly IZHService zhService = DependencyService.Get<IZHService>();
        readonly IZHNavigationService zhNavigationService;
        bool invalidateCache;
        bool isLoadingMore;
        Brarovo.Solrivik.Service.Request.ZHArticlesRequest articlesRequest;
           
        ZHHeaderItem zhHeaderItem;
        bool isResfreshing;
        ZHArticlePageItem zhArticlePageItem;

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
            get { return zhArticlePageItem; }
            set { SetProperty(ref zhArticlePageItem, value); }
        }

        public ICommand RefreshCommand { get; private set; }
        public ICommand ItemTappedCommand { get; private set; }
        public ICommand LoadMoreDataCommand { get; set; }
        public ICommand SectionChangedCommand { get; }

        /// <summary>
        /// This constructor only creates the commands. Used alone, it leaves the navigation service
        /// null and starts no load.
        /// </summary>
        public ZHSustainabilityViewModel(bool a) : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);            
            ItemTappedCommand = new Command<ZHArticleItem>(ItemTapped);
            LoadMoreDataCommand = new Command(LoadMoreDataCommandHandler);
            SectionChangedCommand = new Command(SectionChangedCommandHandler);
        }

        public ZHSustainabilityViewModel() : this(false)
        {
            // Resolves a new navigation service instance, whereas the header constructor takes one
            // as a parameter.
            zhNavigationService = DependencyService.Get<IZHNavigationService>(DependencyFetchTarget.NewInstance);
            InitializeAsync().ConfigureAwait(false);
        }

        public ZHSustainabilityViewModel(ZHHeaderItem zhHeaderItem, IZHNavigationService zhNavigationService) : this(false)
        {
            ZHHeaderItem = zhHeaderItem;
            this.zhNavigationService = zhNavigationService;
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The header loads first when none is held, then the articles, then the page view. Both
        /// loads log their own exceptions, so tracking still runs when they fail.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (zhHeaderItem is null)
            {
                await LoadZHHeaderAsync();
            }
            await Task.WhenAll(
                LoadArticlesAsync());

            TrackPage();
        }

        private async Task LoadZHHeaderAsync()
        {
            try
            {
                var headerModel = await zhService.GetHeaderAsync(new ZHHeaderRequest(), invalidateCache);
                if (headerModel != null)
                {
                    ZHHeaderItem = new ZHHeaderItem(headerModel);
                    ZHHeaderItem.MarkSectionAsSelected(ZHSectionType.Sustainability);
                }
            }catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadArticlesAsync()
        {
            try
            {
                // Each load replaces the request with a new one for the configured section, so
                // paging progress from load-more is dropped along with the old page item.
                articlesRequest = new Brarovo.Solrivik.Service.Request.ZHArticlesRequest(Brarovo.Solrivik.Comun.Services.ConfigurationFacade.Configuration.ZH["sustainabilitySectionId"].ToString());
                var articles = await zhService.GetArticlesAsync(articlesRequest, invalidateCache);
                ZHArticlePageItem = new ZHArticlePageItem(articles, articlesRequest.Count);
            }catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreArticlesAsync()
        {
            // Guards against overlapping load-more calls, for example a list asking again while
            // the previous page is still being fetched. The flag is cleared in finally, so a
            // failed fetch does not block later calls.
            if (isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            try
            {
                if (ZHArticlePageItem != null && ZHArticlePageItem.HasMoreItems)
                {
                    articlesRequest.IncrementPage();
                    // Captured before the await so the page is appended to the list it was
                    // requested for.
                    var pageItem = ZHArticlePageItem;
                    var articles = await zhService.GetArticlesAsync(articlesRequest, invalidateCache);
                    pageItem.Add(articles, articlesRequest.Count);
                }
            }catch(Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                isLoadingMore = false;
            }
            
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            // Never reset, so every later header and article fetch also passes true.
            invalidateCache = true;
            // The header is already held here, so only the articles reload, followed by another
            // page view.
            await InitializeAsync();  
            IsRefreshing = false;
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                await zhNavigationService.NavigateAsync(Navigation, ZHHeaderItem, Title, FriendlyUrl);
            }
            catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Without a FriendlyUrl, the facade derives one from the sustainability route with an
        /// empty category. A FriendlyUrl lacking "sustainability" gets it appended on return
        /// without changing the property: "/x" gives "/x/sustainability", and "/x/sustainability"
        /// is returned as is. Contains is a substring test, so a URL holding the word anywhere is
        /// left alone.
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var routeUrl = "/zhtaqc" + "/" + "sustainability";
                List<string> lRoutes = new List<string>() { "/zhtaqc" };
                string friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(routeUrl, lRoutes, string.Empty);
                if (!friendlyUrl.Contains("sustainability"))
                {
                    friendlyUrl = friendlyUrl + "/" + "sustainability";
                }
                return friendlyUrl;
            } 

            if (!FriendlyUrl.Contains("sustainability"))
            {
                return FriendlyUrl + "/" + "sustainability";
            }
             return FriendlyUrl;
            
        }

        public void TrackPage()
        {
            var sectionTracker1 = new PageTrack(GetTrackUrl(), Title);
            GoogleAnalyticsService.SetAnalyticsPageView(sectionTracker1);

        }

        /// <summary>
        /// Articles whose StructureId equals the configured newArticleStructureId open in
        /// ZHArticleDetailPage and any other opens in ZHOldArticleDetailPage, each given this
        /// page's Title and FriendlyUrl.
        /// </summary>
        private void ItemTapped(ZHArticleItem zhSustainabilityItem)
        {
            if (zhSustainabilityItem is null)
            {
                return;
            }
            try
            {
                if (!string.IsNullOrEmpty(zhSustainabilityItem.StructureId) && zhSustainabilityItem.StructureId.Equals(Brarovo.Solrivik.Comun.Services.ConfigurationFacade.Configuration.ZH["newArticleStructureId"].ToString()))
                {
                    // The push is started but not awaited, so the catch only sees exceptions
                    // thrown before PushAsync returns its task, such as those from the
                    // configuration lookup or page construction.
                    Navigation.PushAsync(new ZHArticleDetailPage() { BindingContext = new ZHArticleDetailViewModel(zhSustainabilityItem) { Title = this.Title, FriendlyUrl = FriendlyUrl } }).ConfigureAwait(false);
                }
                else
                {
                    Navigation.PushAsync(new ZHOldArticleDetailPage() { BindingContext = new ZHOldArticleDetailViewModel(zhSustainabilityItem) { Title = Title, FriendlyUrl = this.FriendlyUrl } }).ConfigureAwait(false);
                }
            }
            catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Command handlers start the work and return at once; the commands do not wait for it to
        /// finish.
        /// </summary>
        private void LoadMoreDataCommandHandler() =>
            LoadMoreArticlesAsync().ConfigureAwait(false);

        private void RefreshCommandHandler() =>
            RefreshAsync().ConfigureAwait(false);

        private void SectionChangedCommandHandler() => 
            NavigateToSectionAsync().ConfigureAwait(false);
        
    }
}
