/*
 * Backs a local news home screen: it loads a header of sections and a first page of articles,
 * pages in more articles on demand, reloads on pull-to-refresh, opens article detail or section
 * pages, and reports a page view. Each public constructor starts InitializePageAsync without
 * waiting, so the constructor returns before any data is loaded; the UI sees results through the
 * notifying LocalsHeaderItem and LocalsArticlePageItem properties. The header is loaded before the
 * articles because the selected section it produces supplies the category filter for the article
 * request. The articlesRequest field links the first page to later pages, and the invalidateCache
 * flag is passed to every service call.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;

namespace Brarovo.Solrivik.ViewModels
{
    public class LocalsHomeViewModel : BaseViewModel, IFriendlyUrl
    {
        private readonly ILocalsNavigationService localsNavigationService;
        /// <summary>
        /// Kept so that LoadMoreArticlesAsync can advance the page of the same request, with the
        /// same structure and category, that LoadArticlesAsync built.
        /// </summary>
        private ArticlesRequest articlesRequest;
        /// <summary>
        /// True after construction and during a refresh, which lets InitializePageAsync reload
        /// articles; cleared once initialization finishes.
        /// </summary>
        private bool invalidateCache;

        public String FriendlyUrl { get; set;}
        public String SelectedSectionId;
        public LocalsSectionItem SelectedSection { get; set; }

        public event EventHandler OnSelectedElement;

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        private LocalsHeaderItem localsHeaderItem;
        public LocalsHeaderItem LocalsHeaderItem
        {
            get { return localsHeaderItem; }
            set { SetProperty(ref localsHeaderItem, value); }
        }

        private LocalsArticlePageItem localsArticlePageItem;
        public LocalsArticlePageItem LocalsArticlePageItem
        {
            get { return localsArticlePageItem; }
            set { SetProperty(ref localsArticlePageItem, value); }
        }

        public ICommand RefreshCommand { get; }
        public ICommand LoadMoreArticlesCommand { get; }
        public ICommand OnArticleTappedCommand { get; }
        public ICommand SectionChangedCommand { get; }
        
        /// <summary>
        /// DependencyService.Get returns the global shared instance by default, so setting SiteId
        /// in the constructor changes it for every other user of this service.
        /// </summary>
        private readonly IArticleGecoService articleGecoService = DependencyService.Get<IArticleGecoService>();

        /// <summary>
        /// Shared setup for both public constructors; the bool argument is not read.
        /// </summary>
        private LocalsHomeViewModel(bool a) : base()
        {
            articleGecoService.SiteId = SiteHeadersGlobals.LocalsValue;

            RefreshCommand = new Command(RefreshCommandHandler);
            LoadMoreArticlesCommand = new Command(LoadMoreArticlesCommandHandler);
            OnArticleTappedCommand = new Command<LocalsArticleItem>(OnArticleTappedCommandHandler);
            SectionChangedCommand = new Command(SectionChangedCommandHandler);
            invalidateCache = true;
        }

        public LocalsHomeViewModel() : this(false)
        {
            // A new navigation service instance is fetched for each view model rather than the
            // shared one.
            localsNavigationService = DependencyService.Get<ILocalsNavigationService>(DependencyFetchTarget.NewInstance);
            InitializePageAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the page with the given section marked as selected; section changes navigate
        /// through the same navigation service as the parameterless constructor.
        /// </summary>
        public LocalsHomeViewModel(String categorySectionId) : this(false)
        {
            localsNavigationService = DependencyService.Get<ILocalsNavigationService>(DependencyFetchTarget.NewInstance);
            SelectedSectionId = categorySectionId;
            InitializePageAsync().ConfigureAwait(false);
        }

        public async Task InitializePageAsync()
        {
            // The header is fetched only while none is held, so a refresh after a successful first
            // load reloads articles but keeps the existing header and its sections.
            if (localsHeaderItem == null) await LoadLocalsHeaderAsync();
            // WhenAll over a single task simply awaits LoadArticlesAsync; both loaders catch their
            // own exceptions, so the flag is cleared even after a failed load.
            if (invalidateCache) await Task.WhenAll(LoadArticlesAsync());
            invalidateCache = false;
        }


        private async Task LoadLocalsHeaderAsync()
        {
            try
            {
                // If LO is not a string-keyed dictionary or a key is missing, the exception is
                // caught below and the header stays null, so the next initialization tries again.
                var headerStructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.LO)["headerStructureId"].ToString();
                var sectionCategoryId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.LO)["sectionCategoryId"].ToString();

                var header = await articleGecoService.GetHeaderAsync(
                    new HeaderRequest(headerStructureId, sectionCategoryId),
                    invalidateCache
                );

                if (header != null)
                {
                    LocalsHeaderItem = new LocalsHeaderItem(header);

                    // A section id given to the constructor is marked first; the header's current
                    // selection is then marked again, and SelectedSection is read from the header
                    // so both agree.
                    if (SelectedSectionId != null)
                    {
                        LocalsHeaderItem.MarkSectionAsSelected(SelectedSectionId);
                    }
                    LocalsHeaderItem.MarkSectionAsSelected(LocalsHeaderItem.GetCurrentSelectedSection());
                    SelectedSection = LocalsHeaderItem.GetCurrentSelectedSectionItem();
                    // Raised with null event data once a selection exists, only when the header
                    // loaded.
                    OnSelectedElement?.Invoke(this, null);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        public async Task LoadArticlesAsync()
        {
            try
            {
                    // With no selected section the category is null and all articles are
                    // requested.
                    string categoryId = SelectedSection?.CategoryId;

                    // Si la seleccion tiene el valor que simboliza el home el request del categoryId tiene que ir a null o no enviar el valor.
                    if (categoryId != null && categoryId.Equals(LocalsSectionTypeUtils.HomeCategoryId))
                    {
                        categoryId = null;
                    }

                    var articleStructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.LO)["articleStructureId"].ToString();

                    articlesRequest = new ArticlesRequest(articleStructureId, categoryId);
                    var articleContentPage = await articleGecoService.GetArticlesAsync(articlesRequest, invalidateCache);
                    // Replaces the whole page item, discarding any pages appended by
                    // LoadMoreArticlesAsync.
                    LocalsArticlePageItem = new LocalsArticlePageItem(articleContentPage, articlesRequest.Count);
                    
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadMoreArticlesAsync()
        {
            try
            {
                // Does nothing until a first page has loaded or when the page item reports no
                // further items.
                if (LocalsArticlePageItem != null && LocalsArticlePageItem.HasMoreItems)
                {
                    articlesRequest.IncrementPage();
                    // The page item is captured before the await so the new articles are appended
                    // to the item that existed when the request was made, even if a refresh
                    // replaces LocalsArticlePageItem meanwhile.
                    var currentPageItem = LocalsArticlePageItem;
                    var articleContentPage = await articleGecoService.GetArticlesAsync(articlesRequest, invalidateCache);
                    currentPageItem.Add(articleContentPage, articlesRequest.Count);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task RefreshAsync()
        {
            invalidateCache = true;
            IsRefreshing = true;

            // InitializePageAsync does not throw from its loaders, so IsRefreshing is always set
            // back to false afterwards.
            await InitializePageAsync();
            IsRefreshing = false;
        }

        private async Task NavigateToArticleDetailAsync(LocalsArticleItem localsArticleItem)
        {
            if (localsArticleItem == null)
            {
                return;
            }

            try
            {
                // The detail view model inherits this page's friendly URL and title before the
                // page is pushed with it as binding context.
                var nViewModel = new LocalsArticleDetailViewModel(localsArticleItem);
                ((IFriendlyUrl)nViewModel).FriendlyUrl = FriendlyUrl;
                nViewModel.Title = Title;
                var detailPage = new LocalsArticleDetailPage
                {
                    BindingContext = nViewModel
                };

                await this.Navigation.PushAsync(detailPage);

            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
        
        private async Task NavigateToSectionAsync()
        {
            try
            {
                // Passes the header, including its currently marked section, so the navigation
                // service can decide where to go.
                await localsNavigationService.NavigateAsync(Navigation, LocalsHeaderItem, Title, FriendlyUrl);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Builds the tracked URL from the selected section's default name, for example "sports":
        /// with no FriendlyUrl, "/locals/sports" is resolved against the "/locals" route, and
        /// "/sports" is appended if the result lacks it; with FriendlyUrl "/x", the result is
        /// "/x/sports".
        /// </summary>
        private string GetTrackUrl()
        {
            string categorypath = SelectedSection?.NameDefault;
            if (!string.IsNullOrEmpty(categorypath))
            {
                if (string.IsNullOrEmpty(FriendlyUrl))
                {
                    String childTrackUrl = "/locals/" + categorypath;
                    List<string> routes = new List<string>() { "/locals" };
                    string parentTrackUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(childTrackUrl, routes, string.Empty);
                    if (!parentTrackUrl.Contains(categorypath))
                        parentTrackUrl = parentTrackUrl + "/" + categorypath;
                    return parentTrackUrl;
                }
                else
                {
                    // When FriendlyUrl already contains the section name, control falls through
                    // and FriendlyUrl is returned unchanged; an empty section name also returns
                    // FriendlyUrl, which may be null.
                    if (!FriendlyUrl.Contains(categorypath))
                        return FriendlyUrl + "/" + categorypath;
                }
            }
            return FriendlyUrl;
        }

        public void TrackPage()
        {
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), Title));
        }

        #region CommandHandlers
        /// <summary>
        /// Each handler starts its async method without awaiting it; the methods log their own
        /// exceptions.
        /// </summary>
        private void LoadMoreArticlesCommandHandler()
        {
            LoadMoreArticlesAsync().ConfigureAwait(false);
        }

        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        private void OnArticleTappedCommandHandler(LocalsArticleItem localsArticleItem)
        {
            NavigateToArticleDetailAsync(localsArticleItem).ConfigureAwait(false);
        }

        private void SectionChangedCommandHandler()
        {
            NavigateToSectionAsync().ConfigureAwait(false);
        }
        #endregion
    }

}
