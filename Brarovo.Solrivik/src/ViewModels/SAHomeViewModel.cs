/*
 * Home-screen view model for the SA section: it loads a header of sections, then either a paged
 * article list or a list of collection subcategories with their articles, and turns user actions
 * into commands. Every public constructor first runs the private one, which wires the commands and
 * sets invalidateCache, and then starts InitializePageAsync without awaiting it. Data lands in
 * bindable properties through SetProperty, so the page updates as each load finishes. The
 * articlesRequest and initialCollectionCategorySectionId fields are shared by initial loads,
 * paging, refresh and tracking. invalidateCache is true on construction and refresh, and each
 * initialization resets it to false.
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
    public class SAHomeViewModel : BaseViewModel, IFriendlyUrl
    {
        /// <summary>
        /// Resolved as a new instance in the first three constructors; the header-item constructor
        /// takes it from its caller instead.
        /// </summary>
        private readonly ISANavigationService saNavigationService;

        /// <summary>
        /// Raised with null event args after a header loads successfully and after collection
        /// subcategories are built, so the view can react to the new selection.
        /// </summary>
        public event EventHandler OnSelectedElement;
        /// <summary>
        /// DependencyService.Get without a fetch target returns the global instance, so the SiteId
        /// set in the constructor applies to that shared service.
        /// </summary>
        readonly IArticleGecoService articleGecoService = DependencyService.Get<IArticleGecoService>();
        /// <summary>
        /// Last request built by a load; LoadMoreArticlesAsync advances its page, so paging always
        /// continues the most recent list.
        /// </summary>
        private ArticlesRequest articlesRequest;
        /// <summary>
        /// Id of the selected collection subcategory; it is passed as the filter for collection
        /// articles and used to build the tracking URL.
        /// </summary>
        private string initialCollectionCategorySectionId;
        /// <summary>
        /// Read only inside LoadSAHeaderAsync, so it must be set before initialization runs, as the
        /// section-type constructor does.
        /// </summary>
        public string SelectedSectionId;
        /// <summary>
        /// Passed to the service on every fetch; true forces fresh data on first load and on
        /// refresh.
        /// </summary>
        private bool invalidateCache;

        /// <summary>
        /// Shared setup for all public constructors; the bool argument is not read.
        /// </summary>
        private SAHomeViewModel(bool a) : base(null)
        {
            articleGecoService.SiteId = SiteHeadersGlobals.SAValue;

            this.RefreshCommand = new Command(RefreshCommandHandler);
            this.LoadMoreArticlesCommand = new Command(LoadMoreArticlesCommandHandler);
            this.OnArticleTappedCommand = new Command<SAArticleItem>(OnArticleTappedCommandHandler);
            this.SectionChangedCommand = new Command(SectionChangedCommandHandler);
            this.CollectionSectionChangedCommand = new Command<SACollectionSectionItem>(CollectionSectionChangedCommandHandler);
            // Without this the first InitializePageAsync would skip all article and section
            // loading.
            invalidateCache = true;
        }

        public SAHomeViewModel() : this(false)
        {
            saNavigationService = DependencyService.Get<ISANavigationService>(DependencyFetchTarget.NewInstance);
            // The task is not awaited, so the object is returned before any data arrives and
            // bindings fill in as properties change.
            _ = InitializePageAsync().ConfigureAwait(false);
        }

        public SAHomeViewModel(string categorySectionId) : this(false)
        {
            saNavigationService = DependencyService.Get<ISANavigationService>(DependencyFetchTarget.NewInstance);
            initialCollectionCategorySectionId = categorySectionId;
            _ = InitializePageAsync().ConfigureAwait(false);
        }

        public SAHomeViewModel(SASectionType saSection, string categoryId = null) : this(false)
        {
            saNavigationService = DependencyService.Get<ISANavigationService>(DependencyFetchTarget.NewInstance);

            // Example: a section type that maps to CollectionsCategoryId marks this as a
            // collection page at once, before the header is loaded; InitializePageAsync later sets
            // the flag again from the selected section's type.
            var sectionId = SASectionTypeUtils.GetSASectionCategoryIdFromType(saSection, categoryId);
            if (sectionId != null && sectionId == SASectionTypeUtils.CollectionsCategoryId)
            {
                SAIsCollectionPage = true;
            }
            // A null id falls back to the home category, so LoadSAHeaderAsync always has a section
            // to mark.
            SelectedSectionId = sectionId ?? SASectionTypeUtils.HomeCategoryId;

            _ = InitializePageAsync().ConfigureAwait(false);
        }

        public SAHomeViewModel(SAHeaderItem saHeaderItem, ISANavigationService saNavigationService) : this(false)
        {
            // With a header supplied, InitializePageAsync reads the selection from it and makes no
            // header request.
            this.SAHeaderItem = saHeaderItem;
            this.saNavigationService = saNavigationService;

            _ = InitializePageAsync().ConfigureAwait(false);
        }

        public async Task InitializePageAsync()
        {
            // Either branch leaves SelectedSection set when a header is available; if the header
            // load fails, SelectedSection stays null and the non-collection branch loads articles
            // with no category filter.
            if (saHeaderItem == null)
            {
                await LoadSAHeaderAsync();
            }
            else
            {
                SelectedSection = saHeaderItem.GetCurrentSelectedSectionItem();
            }

            // When false, the method loads nothing, so a call made without a prior refresh leaves
            // the current lists in place.
            if (invalidateCache)
            {
                // Collection pages need the subcategory list first, because it settles
                // initialCollectionCategorySectionId, which then filters the articles.
                if (SelectedSection?.SASectionType == SASectionType.Collections)
                {
                    SAIsCollectionPage = true;
                    await LoadSACollectionsSectionsAsync();
                    await Task.WhenAll(LoadCollectionArticlesAsync());
                }
                else
                {
                    SAIsCollectionPage = false;
                    await Task.WhenAll(LoadArticlesAsync());
                    // Called for its effect on the service; the returned categories are not stored
                    // here.
                    await LoadSACollectionSectionsAsync();
                }
            }

            // Reset after either branch so later fetches may use cached data until RefreshAsync
            // sets it again.
            invalidateCache = false;
        }

        public string FriendlyUrl { get; set; }

        /// <summary>
        /// Section selected
        /// </summary>
        public SASectionItem SelectedSection
        {
            get { return selectedSection; }
            set { SetProperty(ref selectedSection, value); }
        }

        /// <summary>
        /// Is refreshing
        /// </summary>
        private bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        private SAHeaderItem saHeaderItem;

        /// <summary>
        /// SA information that contains the header of the page
        /// </summary>
        public SAHeaderItem SAHeaderItem
        {
            get { return saHeaderItem; }
            set { SetProperty(ref saHeaderItem, value); }
        }

        /// <summary>
        /// SA articles page
        /// </summary>
        private SAArticlePageItem saArticlePageItem;
        private SASectionItem selectedSection;

        public SAArticlePageItem SAArticlePageItem
        {
            get { return saArticlePageItem; }
            set { SetProperty(ref saArticlePageItem, value); }
        }

        private ObservableCollection<SACollectionSectionItem> saCollectionSectionItems;
        public ObservableCollection<SACollectionSectionItem> SACollectionSectionItems
        {
            get { return saCollectionSectionItems; }
            set
            {
                SetProperty(ref saCollectionSectionItems, value);
            }
        }

        private bool sAIsCollectionPage;
        public bool SAIsCollectionPage
        {
            get { return sAIsCollectionPage; }
            set { SetProperty(ref sAIsCollectionPage, value); }
        }

        /// <summary>
        /// Async gets the SA header from the service and stores it in the property SAHeaderItem
        /// </summary>
        private async Task LoadSAHeaderAsync()
        {
            try
            {
                // GET configuration;
                var structureId = ConfigurationFacade.Configuration.SA["headerStructureId"].ToString();
                var sectionCategoryId = ConfigurationFacade.Configuration.SA["sectionCategoryId"].ToString();

                // The cache flag is forwarded so a refresh also re-reads the header.
                var header = await articleGecoService.GetHeaderAsync(new HeaderRequest(structureId, sectionCategoryId), invalidateCache);

                if (header != null)
                {
                    SAHeaderItem = new SAHeaderItem(header);
                    if (SelectedSectionId != null)
                    {
                        // Applies the section requested at construction before the header's
                        // current selection is read back.
                        saHeaderItem.MarkSectionAsSelected(SelectedSectionId);
                    }
                    SAHeaderItem.MarkSectionAsSelected(saHeaderItem.GetCurrentSelectedSection());
                    // SelectedSection drives the collection branch choice, the article filter and
                    // the tracking URL.
                    SelectedSection = saHeaderItem.GetCurrentSelectedSectionItem();

                    OnSelectedElement?.Invoke(this, null);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, leaving the previous header and selection
                // untouched.
                log.WriteLine(ex);
            }
        }

        public async Task LoadCollectionArticlesAsync()
        {
            try
            {
                var articleStructureId = ConfigurationFacade.Configuration.SA["articleStructureId"].ToString();

                // A null subcategory id is passed through as no filter.
                articlesRequest = new ArticlesRequest(articleStructureId, initialCollectionCategorySectionId ?? null);

                var page = await articleGecoService.GetArticlesAsync(articlesRequest, invalidateCache);
                // Replaces the whole page item; the request's Count is handed along with the page
                // data.
                SAArticlePageItem = new SAArticlePageItem(page, articlesRequest.Count);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        public async Task LoadArticlesAsync()
        {
            try
            {
                // Example: with the home section selected the id matches HomeCategoryId and
                // becomes null, so the request returns articles from every category.
                var collectionCategoryId = SelectedSection?.CategoryId;
                if (collectionCategoryId != null && collectionCategoryId.Equals(SASectionTypeUtils.HomeCategoryId))
                {
                    collectionCategoryId = null; //if it is home do not filter by category
                }
                var articleStructureId = ConfigurationFacade.Configuration.SA["articleStructureId"].ToString();

                articlesRequest = new ArticlesRequest(articleStructureId, collectionCategoryId);

                var page = await articleGecoService.GetArticlesAsync(articlesRequest, invalidateCache);
                SAArticlePageItem = new SAArticlePageItem(page, articlesRequest.Count);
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
                // Does nothing until a first page has loaded or when the page item reports no
                // further items.
                if (SAArticlePageItem != null && SAArticlePageItem.HasMoreItems)
                {
                    articlesRequest.IncrementPage();
                    // Captured before the await so the fetched page is appended to the list that
                    // was current when paging started, even if a reload replaces SAArticlePageItem
                    // meanwhile.
                    var pageItem = SAArticlePageItem;
                    var page = await articleGecoService.GetArticlesAsync(articlesRequest, invalidateCache);
                    pageItem.Add(page, articlesRequest.Count);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }


        private async Task LoadSACollectionSectionsAsync()
        {
            try
            {
                var collectionCategoryId = (string)ConfigurationFacade.Configuration.SA["collectionCategoryId"];
                // Unlike the call in LoadSACollectionsSectionsAsync, this one passes true for the
                // cache flag.
                await articleGecoService.GetCollectionCategoriesAsync(new CollectionCategoryRequest(collectionCategoryId), true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }

        }

        public async Task LoadSACollectionsSectionsAsync()
        {
            try
            {
                var collectionCategoryId = (string)ConfigurationFacade.Configuration.SA["collectionCategoryId"];
                var categoriesFather = await articleGecoService.GetCollectionCategoriesAsync(new CollectionCategoryRequest(collectionCategoryId), false);

                // Each subcategory of the configured collection category becomes one selectable
                // item.
                SACollectionSectionItems = new ObservableCollection<SACollectionSectionItem>(categoriesFather?.SubCategories?.Select(c => new SACollectionSectionItem(c)));

                if (SACollectionSectionItems.IsNotNullOrEmpty())
                {
                    // Example: with subcategories "a" and "b" and a stored id "x", no item
                    // matches, so "a" is selected and "a" is written back; a matching id keeps its
                    // own item selected.
                    var selectedItem = SACollectionSectionItems.FirstOrDefault(s => s.CategoryId == initialCollectionCategorySectionId) ?? SACollectionSectionItems.First();
                    selectedItem.IsSelected = true;
                    // Stores the resolved id so LoadCollectionArticlesAsync and GetTrackUrl use
                    // the subcategory actually shown as selected.
                    initialCollectionCategorySectionId = selectedItem.CategoryId;
                }

                OnSelectedElement?.Invoke(this, null);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #region Commands
        public ICommand RefreshCommand { get; }
        public ICommand LoadMoreArticlesCommand { get; }
        public ICommand OnArticleTappedCommand { get; }
        public ICommand SectionChangedCommand { get; }
        public ICommand CollectionSectionChangedCommand { get; }

        #endregion

        #region Command handlers
        /// <summary>
        /// Forces fresh data and keeps IsRefreshing true for the whole reload so a pull-to-refresh
        /// indicator stays visible until it ends.
        /// </summary>
        private async Task RefreshAsync()
        {
            invalidateCache = true;
            IsRefreshing = true;
            await InitializePageAsync();
            IsRefreshing = false;
        }

        #endregion

        #region Re using methods
        private async Task NavigateToArticleDetailAsync(SAArticleItem saArticleItem)
        {
            // A null tap argument is ignored.
            if (saArticleItem == null)
                return;
            try
            {
                // The detail view model inherits this page's Title and FriendlyUrl, so its own
                // tracking and titles follow this page.
                var saArticleDetailPage = new SAArticleDetailPage
                {
                    BindingContext = new SAArticleDetailViewModel(saArticleItem)
                    {
                        Title = this.Title,
                        FriendlyUrl = FriendlyUrl
                    }
                };
                await Navigation.PushAsync(saArticleDetailPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                // Navigation, header, title and URL are all handed to the navigation service,
                // which performs the move.
                await saNavigationService.NavigateAsync(Navigation, SAHeaderItem, Title, FriendlyUrl);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Builds the analytics path from the selected section name, adding the collection
        /// subcategory name when the collections section is selected.
        /// </summary>
        private string GetTrackUrl()
        {
            var categoryName = SelectedSection?.NameDefault;
            // With no selected section or an empty name, FriendlyUrl is returned as it is.
            if (SelectedSection != null && !string.IsNullOrEmpty(categoryName))
            {
                categoryName = TextUtils.RemoveDiacritics(categoryName);
                // The collections section is recognised by the configured collectionsSectionId,
                // and its subcategory is found by initialCollectionCategorySectionId.
                if (SelectedSection.CategoryId != null && SelectedSection.CategoryId.Equals(ConfigurationFacade.Configuration.SA["collectionsSectionId"].ToString()))
                {
                    var subcategoryItem = SACollectionSectionItems.FirstOrDefault(s => s.CategoryId == this.initialCollectionCategorySectionId);
                    if (subcategoryItem != null && !string.IsNullOrEmpty(subcategoryItem.NameDefault))
                    {
                        // Example: section name "collections" with subcategory "summer" gives
                        // "collections/summer" after both names pass through RemoveDiacritics.
                        categoryName += "/" + TextUtils.RemoveDiacritics(subcategoryItem.NameDefault);
                    }
                }

                // Without a friendly URL, a fallback path built under ROOT_FALLBACK is resolved
                // through the analytics facade against the listed route.
                if (string.IsNullOrEmpty(FriendlyUrl))
                {
                    const string ROOT_FALLBACK = "/stayawake/";

                    var fallbackUrl = $"{ROOT_FALLBACK}{categoryName}";

                    var routesToParse = new List<string>
                    {
                        "/stayawake"
                    };

                    var parsedUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(
                        fallbackUrl,
                        routesToParse,
                        string.Empty);

                    // The category is appended only when the resolved URL does not already contain
                    // it, so it never appears twice.
                    if (!parsedUrl.Contains(categoryName))
                    {
                        parsedUrl = $"{parsedUrl}/{categoryName}";
                    }

                    return parsedUrl;
                }
                else
                {
                    // Example: FriendlyUrl "/sa" and category "news" give "/sa/news", while
                    // "/sa/news" is returned unchanged.
                    if (!FriendlyUrl.Contains(categoryName))
                    {
                        return $"{FriendlyUrl}/{categoryName}";
                    }
                }
            }
            return FriendlyUrl;
        }

        public void TrackPage()
        {
            // Sends a page view combining the computed path and the page Title.
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), Title));
        }

        #endregion

        #region Dependency handler
        /// <summary>
        /// The command handlers start their tasks without awaiting them; the called methods log
        /// their own exceptions.
        /// </summary>
        private void LoadMoreArticlesCommandHandler()
        {
            _ = LoadMoreArticlesAsync().ConfigureAwait(false);
        }

        private void RefreshCommandHandler()
        {
            _ = RefreshAsync().ConfigureAwait(false);
        }

        private void OnArticleTappedCommandHandler(SAArticleItem saArticleItem)
        {
            _ = NavigateToArticleDetailAsync(saArticleItem).ConfigureAwait(false);
        }


        /// <summary>
        /// Only a different sub-category triggers a reload, a refresh of the page that bypasses
        /// the cache. A null argument throws here.
        /// </summary>
        private void CollectionSectionChangedCommandHandler(SACollectionSectionItem newSectionItemSelected)
        {
            //if the user press refresh button it will invalidate, if not we see this function:
            if (string.IsNullOrEmpty(initialCollectionCategorySectionId) || !initialCollectionCategorySectionId.Equals(newSectionItemSelected.CategoryId))
            {
                //we save new CategoryId for the future
                initialCollectionCategorySectionId = newSectionItemSelected.CategoryId;
                //the we Refresh page
                _ = RefreshAsync().ConfigureAwait(false);
                // Runs at once without waiting for the refresh, using the subcategory id already
                // stored above.
                TrackPage();
            }
        }

        /// <summary>
        /// Any section change is handed to the navigation service rather than reloading this page.
        /// </summary>
        private void SectionChangedCommandHandler()
        {
            _ = NavigateToSectionAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
