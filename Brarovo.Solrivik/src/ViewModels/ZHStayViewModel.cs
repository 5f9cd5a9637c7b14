/*
 * Backs the stays section: it loads a shared header, the list of stay subcategories and a paged
 * article list for the selected subcategory, then records a page view. Every public constructor
 * starts InitializeAsync without awaiting it. Refreshes and subcategory changes rerun that same
 * sequence: the header only when none is held, then the subcategories, then the articles for the
 * subcategory chosen while loading them, then tracking. The selected subcategory id lives in
 * initialStayCategorySectionId and flows from the subcategory load into the article request and
 * the tracked URL. The article request is kept so load-more can page it and so stale loads can be
 * dropped.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZHStayViewModel : BaseViewModel, IFriendlyUrl
    {
        /// <summary>
        /// Request behind the current article list. LoadStayArticlesAsync replaces it on every
        /// load, and LoadMoreArticlesAsync advances its page in place.
        /// </summary>
        Brarovo.Solrivik.Service.Request.ZHArticlesRequest stayArticlesRequest;
        readonly IZHService zhService = DependencyService.Get<IZHService>();
        readonly IZHNavigationService zhNavigationService;
        /// <summary>
        /// Passed to the header and article fetches. RefreshAsync sets it and nothing clears it, so
        /// after the first refresh every later fetch of those kinds passes true.
        /// </summary>
        bool invalidateCache;
        /// <summary>
        /// Holds the currently selected subcategory id, not only the first one: the subcategory
        /// load rewrites it with whichever section it selects, and the subcategory command sets it
        /// before reloading.
        /// </summary>
        string initialStayCategorySectionId;
        bool isRefreshing;
        ZHHeaderItem zhHeaderItem;
        ObservableCollection<ZHSubcategoriesSectionItem> zhStaySectionItems;
        ZHArticlePageItem zhStayArticlePageItem;
        public string FriendlyUrl { get; set; }
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        public ZHHeaderItem ZHHeaderItem
        {
            get { return zhHeaderItem; }
            set { SetProperty(ref zhHeaderItem, value); }
        }

        public ObservableCollection<ZHSubcategoriesSectionItem> ZHStaySectionItems
        {
            get { return zhStaySectionItems; }
            set {  SetProperty(ref zhStaySectionItems, value); }
        }

        public ZHArticlePageItem ZHStayArticlePageItem
        {
            get { return zhStayArticlePageItem; }
            set { SetProperty(ref zhStayArticlePageItem, value); }
        }

        public ICommand RefreshCommand { get; }
        public ICommand LoadMoreArticlesCommand { get; }
        public ICommand SectionChangedCommand { get; }

        public ICommand StaySectionChangedCommand { get; }

        public ICommand OnArticleTappedCommand { get; } 

        /// <summary>
        /// Shared setup for the public constructors: creates the commands and resolves a new
        /// navigation service instance, which the header constructor then replaces with the one it
        /// is given.
        /// </summary>
        private ZHStayViewModel(bool a) : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            LoadMoreArticlesCommand = new Command(LoadMoreArticlesCommandHandler);
            SectionChangedCommand = new Command(SectionChangedCommandHandler);
            StaySectionChangedCommand = new Command<ZHSubcategoriesSectionItem>(StaySectionChangedCommandHandler);
            OnArticleTappedCommand = new Command<ZHArticleItem>(OnArticleTappedCommandHandler);
            zhNavigationService = DependencyService.Get<IZHNavigationService>(DependencyFetchTarget.NewInstance);
        }

        /// <summary>
        /// Loading is started but not awaited, so the view model is returned before any data
        /// arrives and the bound properties fill in as each step completes.
        /// </summary>
        public ZHStayViewModel() : this(false)
        {
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The given id picks which subcategory is selected first; if no loaded subcategory has it,
        /// the first one is used instead.
        /// </summary>
        public ZHStayViewModel(string categorySectionId) : this(false) 
        {
            initialStayCategorySectionId = categorySectionId;
            InitializeAsync().ConfigureAwait(false);
        }

        public ZHStayViewModel(ZHHeaderItem zhHeaderItem, IZHNavigationService zhNavigationService) : this(false)
        {
            ZHHeaderItem = zhHeaderItem;
            this.zhNavigationService = zhNavigationService;
            InitializeAsync().ConfigureAwait(false);
        }


        /// <summary>
        /// The steps run in sequence because the article load reads the subcategory id settled by
        /// the subcategory load. Each load step logs its own exceptions, so a failing step leaves
        /// its property as it was and the next step still runs.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (zhHeaderItem is null)
            {
                await LoadZHHeaderAsync();
            }
            await LoadZHStaySectionsAsync();
            await Task.WhenAll(
                LoadStayArticlesAsync());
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
                    ZHHeaderItem.MarkSectionAsSelected(ZHSectionType.Stays);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
           
        }


        private async Task LoadZHStaySectionsAsync()
        {
            try
            {
                string categoryId = (string)Brarovo.Solrivik.Comun.Services.ConfigurationFacade.Configuration.ZH["stayCategoryId"];
                // The subcategory list is always fetched with cache invalidation off, even during
                // a refresh.
                var categoriesFather = await zhService.GetSubcategoriesAsync(new Brarovo.Solrivik.Service.Request.ZHSubcategoriesRequest(categoryId), false);              
                var categories = categoriesFather?.SubCategories?.Select(c => new ZHSubcategoriesSectionItem(c));
                ZHStaySectionItems = new ObservableCollection<ZHSubcategoriesSectionItem>(categories);
                if (ZHStaySectionItems.IsNotNullOrEmpty())
                {
                    // Selection rule: the subcategory whose CategoryId matches the current id,
                    // else the first one. For example, with no id given the first subcategory is
                    // selected and its CategoryId is stored for the article load.
                    var section = ZHStaySectionItems.FirstOrDefault(s => s.CategoryId == initialStayCategorySectionId) ?? ZHStaySectionItems.FirstOrDefault();
                    section.IsSelected = true;
                    initialStayCategorySectionId = section.CategoryId;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadStayArticlesAsync()
        {
            try
            {
               // A fresh request for the current subcategory replaces the old one, and any paging
               // progress made by load-more is dropped with it.
               stayArticlesRequest = new Brarovo.Solrivik.Service.Request.ZHArticlesRequest(initialStayCategorySectionId);             
                var request = stayArticlesRequest;
                var stayArticles = await zhService.GetArticlesAsync(request, invalidateCache);
                // A newer load has started meanwhile; its result takes precedence.
                if (!ReferenceEquals(request, stayArticlesRequest))
                {
                    return;
                }
                ZHStayArticlePageItem = new ZHArticlePageItem(stayArticles, request.Count);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }         
            
        }

        private async Task LoadMoreArticlesAsync()
        {
            try
            {
                // Nothing is loaded until a first page exists, or once the page item reports no
                // more items.
                if (ZHStayArticlePageItem != null && ZHStayArticlePageItem.HasMoreItems)
                {
                    stayArticlesRequest.IncrementPage();
                    // The page item is captured before the await, so the next page is appended to
                    // the list it was requested for even if a reload replaces
                    // ZHStayArticlePageItem meanwhile.
                    var pageItem = ZHStayArticlePageItem;
                    var stayArticles = await zhService.GetArticlesAsync(stayArticlesRequest, invalidateCache);
                    pageItem.Add(stayArticles, stayArticlesRequest.Count);
                }
            }
            catch(Exception ex)
            {
                log.WriteLine(ex);
            }
           
        }

        private async Task RefreshAsync()
        {
            invalidateCache = true;
            IsRefreshing = true;
            // The header is held by now, so InitializeAsync does not reload it; a refresh reloads
            // the subcategories and articles and sends a new page view.
            await InitializeAsync();
            IsRefreshing = false;
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                await zhNavigationService.NavigateAsync(Navigation, ZHHeaderItem, Title, FriendlyUrl);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToArticleDetailAsync(ZHArticleItem zhArticleItem)
        {
            if(zhArticleItem is null)
            {
                return;
            }
            try
            {
                // Articles whose StructureId equals the configured newArticleStructureId open in
                // ZHArticleDetailPage; any other, including an empty one, opens in
                // ZHOldArticleDetailPage. Both receive this page's Title and FriendlyUrl.
                if (!string.IsNullOrEmpty(zhArticleItem.StructureId) && zhArticleItem.StructureId.Equals(Brarovo.Solrivik.Comun.Services.ConfigurationFacade.Configuration.ZH["newArticleStructureId"].ToString()))
                {
                    await Navigation.PushAsync(new ZHArticleDetailPage() { BindingContext = new ZHArticleDetailViewModel(zhArticleItem) { Title = this.Title, FriendlyUrl = FriendlyUrl } });
                }
                else
                {
                    await Navigation.PushAsync(new ZHOldArticleDetailPage() { BindingContext = new ZHOldArticleDetailViewModel(zhArticleItem) { Title = Title, FriendlyUrl = FriendlyUrl } });
                }
            }
            catch(Exception ex)
            {
                log.WriteLine(ex);
            }
            
        }

        /// <summary>
        /// The tracked URL is the stays path plus the selected subcategory, named by its
        /// NameDefault passed through TextUtils.RemoveDiacritics when that is set, by its
        /// CategoryId otherwise, or empty when no subcategories are loaded.
        /// </summary>
        private string GetTrackUrl()
        {
            // Se busca el apartado de la sección seleccionado. 
            string category = string.Empty;
            if (ZHStaySectionItems.IsNotNullOrEmpty())
            {
                var section = ZHStaySectionItems.FirstOrDefault(s => s.CategoryId == initialStayCategorySectionId) ?? ZHStaySectionItems.FirstOrDefault();
                category = section.CategoryId;
                var item = ZHStaySectionItems?.ToList()?.Find(x => x.CategoryId.Equals(category));
                if (item != null && !string.IsNullOrEmpty(item.NameDefault))
                {
                    category = TextUtils.RemoveDiacritics(item.NameDefault);
                }                
            }

            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var routeUrl = string.Concat("/zhtaqc/stays", "/", category);
                List<string> lRoutes = new List<string>() { "/zhtaqc/stays" };
                // Without a FriendlyUrl, the facade derives one from the stays route and the
                // subcategory; if its result lacks "stays", the subcategory segment is rewritten
                // to sit under it.
                string friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(routeUrl, lRoutes, category);
                if (!friendlyUrl.Contains("stays"))
                {
                    friendlyUrl = friendlyUrl.Replace(category, "stays/" + category);
                }

                return friendlyUrl;
            }

            if (!FriendlyUrl.Contains("stays"))
            {
                // This rewrites the FriendlyUrl property itself, so the suffix is added once and
                // also reaches later navigation. Example: FriendlyUrl "/x" with subcategory
                // "Hotels" returns "/x/stays/Hotels" and leaves FriendlyUrl as "/x/stays".
                FriendlyUrl = FriendlyUrl + "/" + "stays";
            }
            return FriendlyUrl + "/" + category;

        }
        /// <summary>
        /// Runs at the end of every InitializeAsync, so each refresh and each subcategory change
        /// sends another page view.
        /// </summary>
        public void TrackPage()
        {
            var sectionTracker1 =  new PageTrack(GetTrackUrl(), Title);            
            GoogleAnalyticsService.SetAnalyticsPageView(sectionTracker1);

        }

        private void LoadMoreArticlesCommandHandler() =>
            LoadMoreArticlesAsync().ConfigureAwait(false);

        private void RefreshCommandHandler() =>
            RefreshAsync().ConfigureAwait(false);

        private void SectionChangedCommandHandler() => 
            NavigateToSectionAsync().ConfigureAwait(false);

        private void StaySectionChangedCommandHandler(ZHSubcategoriesSectionItem newSectionItemSelected)
        {            
            // A reload happens only when the tapped subcategory differs from the current one or
            // none is set; tapping the selected one again does nothing.
            if (string.IsNullOrEmpty(initialStayCategorySectionId) || !initialStayCategorySectionId.Equals(newSectionItemSelected.CategoryId))
            {
                // recarga la lista de articulos con la nueva selección
                initialStayCategorySectionId = newSectionItemSelected.CategoryId;
                // The full initialization rebuilds the subcategory collection with the new one
                // selected, reloads its articles and sends a page view.
                InitializeAsync().ConfigureAwait(false);
            }
            
        }

        private void OnArticleTappedCommandHandler(ZHArticleItem zhArticleItem) => NavigateToArticleDetailAsync(zhArticleItem).ConfigureAwait(false);
        
    }
}
