/*
 * Loads a paged mix of fashion news, trend and icon articles into a bindable collection and opens
 * their detail pages. Construction resolves services, wires commands and starts
 * InitializePageAsync without waiting for it; that method fetches the header and then the first
 * page. Every page load goes through LoadFashionPageAsync, which uses the shared request and cache
 * flag. The loadLock semaphore keeps the first load, next-page loads and refreshes from running at
 * the same time. All item commands lead to one carousel navigation method, and the section command
 * hands the header to the navigation service.
 */
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Header = Brarovo.Solrivik.Service.Model.Header;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionWorldViewModel : BaseViewModel, IFriendlyUrl
    {
        /// <summary>
        /// Becomes true on the first pull-to-refresh and nothing here sets it back, so every later
        /// header or page request from this instance is passed true.
        /// </summary>
        bool invalidateCache = false;

        #region Properties

        FashionHeaderItem headerItem;

        public FashionHeaderItem HeaderItem
        {
            get => headerItem;
            set => SetProperty(ref headerItem, value);
        }

        /// <summary>
        /// Replaced by a new collection on the first load and cleared in place on refresh; each
        /// loaded page appends to it.
        /// </summary>
        ObservableCollection<FashionDetailBase> fashionItemList;
        public ObservableCollection<FashionDetailBase> FashionItemList
        {
            get => fashionItemList;
            set => SetProperty(ref fashionItemList, value);
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        bool isDataLoaded;
        public bool IsDataLoaded
        {
            get => isDataLoaded;
            set => SetProperty(ref isDataLoaded, value);
        }

        /// <summary>
        /// Recomputed after every successful page load; LoadMoreElementsCommand does nothing while
        /// it is false.
        /// </summary>
        public bool HasMoreItems { get; private set; }
        public string FriendlyUrl { get; set; }

        public ICommand RefreshDataCommand { get; set; }
        public ICommand LoadMoreElementsCommand { get; set; }
        public ICommand SectionChangedCommand { get; }
        public ICommand OnNewsCommand { get; }
        public ICommand OnIconCommand { get; }
        public ICommand OnTrendCommand { get; }

        #endregion

        /// <summary>
        /// Matches articles of any of the three configured structure ids. LoadFashionListDetail
        /// classifies results by the same three keys, so a new id must be added in both places or
        /// its items are fetched but dropped.
        /// </summary>
        string advanceQuery = "(structureId:'" + ConfigurationFacade.Configuration.Fashion["newsStructureId"].ToString() +
                           "' OR structureId:'" + ConfigurationFacade.Configuration.Fashion["hashtagStructureId"].ToString() +
                           "' OR structureId: '" + ConfigurationFacade.Configuration.Fashion["iconStructureId"].ToString() + "')";
        /// <summary>
        /// Holds the paging state: the first load or a refresh creates it, IncrementPage advances
        /// it and Reset rewinds it.
        /// </summary>
        FashionAdvanceRequest request;

        /// <summary>
        /// Single-slot lock that whoever takes it must release; for next-page loads the command
        /// handler takes it and LoadNextFashionPageAsync releases it.
        /// </summary>
        private readonly SemaphoreSlim loadLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Resolved from the Xamarin.Forms dependency service when the instance is created, before
        /// any constructor body runs.
        /// </summary>
        private IFashionService fashionService = DependencyService.Get<IFashionService>();
        private readonly IFashionNavigationService fashionNavigationService;

        #region Constructor

        /// <summary>
        /// Only creates the commands; the other constructors chain here before setting the
        /// navigation service and starting the load.
        /// </summary>
        public FashionWorldViewModel(bool a) : base(null)
        {
            RefreshDataCommand = new Command(RefreshDataCommandHandler);
            LoadMoreElementsCommand = new Command(LoadMoreElementsCommandHandler);
            SectionChangedCommand = new Command(OnSectionChangedCommand);
            OnNewsCommand = new Command<FashionNewsItem>(OnNewsCommandHandler);
            OnIconCommand = new Command<FashionIconItem>(OnIconCommandHandler);
            OnTrendCommand = new Command<FashionTrendItem>(OnTrendCommandHandler);
        }

        public FashionWorldViewModel() : this(false)
        {
            fashionNavigationService = DependencyService.Get<IFashionNavigationService>(DependencyFetchTarget.NewInstance);
            // Not awaited, so the constructor returns before data arrives, and the view picks up
            // results through property change notifications.
            InitializePageAsync().ConfigureAwait(false);
        }

        public FashionWorldViewModel(FashionHeaderItem fashionHeaderItem, IFashionNavigationService fashionNavigationService) : this(false)
        {
            // Because the header is supplied here, InitializePageAsync skips the header request
            // and only loads items.
            HeaderItem = fashionHeaderItem;
            this.fashionNavigationService = fashionNavigationService;
            InitializePageAsync().ConfigureAwait(false);
        }

        public async Task InitializePageAsync()
        {
            if (HeaderItem == null)
            {
                // Runs before the item load, so the header request and the first page request are
                // sent one after the other.
                await LoadHeaderAsync();
            }

            if (FashionItemList == null)
            {
                await Task.WhenAll(new Task[]
                {
                    FirstLoadFashionPageAsync()
                });
            }
        }

        private async Task LoadHeaderAsync()
        {
            try
            {
                Header header = await fashionService.GetFashionHeaderAsync(new FashionHeaderRequest(),invalidateCache);
                // A null response at any level, or empty content, leaves HeaderItem null, because
                // Count() > 0 on a null value yields false.
                if (header?.ContentPage?.Content?.Count() > 0)
                {
                    HeaderItem = new FashionHeaderItem(header);
                    HeaderItem.MarkSectionAsSelected(FashionSectionType.Home);
                }
                
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task FirstLoadFashionPageAsync()
        {
            // Waits for any running load or refresh instead of skipping, so the first page is
            // never loaded alongside another load.
            await loadLock.WaitAsync();
            try
            {
                // A new list and a new request start paging from the first page.
                FashionItemList = new ObservableCollection<FashionDetailBase>();
                request = new FashionAdvanceRequest(advanceQuery);

                await LoadFashionPageAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                loadLock.Release();
            }
        }

        /// <summary>
        /// Must only be entered with loadLock already held, since its finally releases the lock
        /// even when no page is requested.
        /// </summary>
        private async Task LoadNextFashionPageAsync()
        {
            try
            {
                if (HasMoreItems)
                {
                    request.IncrementPage();
                    await LoadFashionPageAsync();
                }
            }
            finally
            {
                loadLock.Release();
            }
        }

        private async Task LoadFashionPageAsync()
        {
            try
            {
                var newsList = await fashionService.GetAdvanceFashionPageAsync(request, invalidateCache);
                if (newsList?.Content?.Count() > 0)
                {
                    LoadFashionListDetail(newsList.Content);
                }

                // For example, with a page size of 20, a full page of 20 means another page may
                // exist, while 13 items or a null response sets this false. A page whose items
                // were all dropped by classification still counts as full.
                HasMoreItems = newsList?.Content?.Count() == GenericUtils.GetPageSize();
                // Set whenever a request completes without an exception, even when it returned
                // nothing, so it does not mean items exist.
                IsDataLoaded = true;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Items are appended in response order, and an element whose StructureId matches none of
        /// the three configured ids is skipped. A null StructureId throws; LoadFashionPageAsync
        /// catches and logs that exception and keeps the items already added.
        /// </summary>
        private void LoadFashionListDetail(IEnumerable<ArticleContent> elements)
        {
            foreach (ArticleContent element in elements)
            {
                if (element.StructureId.Equals(ConfigurationFacade.Configuration.Fashion["newsStructureId"].ToString()))
                {
                    FashionItemList.Add(new FashionNewsItem(element));
                }
                else if (element.StructureId.Equals(ConfigurationFacade.Configuration.Fashion["hashtagStructureId"].ToString()))
                {
                    FashionItemList.Add(new FashionTrendItem(element));
                }
                else if (element.StructureId.Equals(ConfigurationFacade.Configuration.Fashion["iconStructureId"].ToString()))
                {
                    FashionItemList.Add(new FashionIconItem(element));
                }
            }
        }
        #endregion

        #region Handlers

        async Task RefreshDataAsync()
        {
            // Set before waiting, so the refresh indicator shows while an earlier load finishes.
            IsRefreshing = true;
            await loadLock.WaitAsync();
            // Set under the lock so the reload below bypasses cached data.
            invalidateCache = true;

            // Covers a refresh that happens before the first load has created the list and the
            // request.
            if (FashionItemList == null || request == null)
            {
                FashionItemList = new ObservableCollection<FashionDetailBase>();
                request = new FashionAdvanceRequest(advanceQuery);
            }
            else
            {
                // Clearing keeps the same collection instance the view is bound to, and Reset
                // rewinds paging to the first page.
                FashionItemList.Clear();
                request.Reset();
            }

            await LoadFashionPageAsync();

            // LoadFashionPageAsync logs its own errors instead of throwing, so this release is
            // also reached after a failed request.
            loadLock.Release();
            IsRefreshing = false;
        }

        async Task NavigateToSectionAsync()
        {
            try
            {
                // Navigation and Title come from the base view model.
                await fashionNavigationService.NavigateAsync(Navigation, HeaderItem, Title, FriendlyUrl);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task NavigateToFashionDetailPageAsync(FashionDetailBase fashionDetail)
        {
            if (fashionDetail == null)
            {
                return;
            }

            try
            {
                var isFirstPage = true;
                // The new page gets its own view model, built from the current list and the chosen
                // item, with isFirstPage always true and the title copied from this view model.
                await base.Navigation.PushAsync(new FashionDetailCarouselPage()
                {
                    BindingContext = new FashionDetailsCarouselViewModel(FashionItemList, fashionDetail, FriendlyUrl, isFirstPage)
                    {
                        Title = this.Title
                    }
                });
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
        #endregion

        #region Command Handlers

        void LoadMoreElementsCommandHandler()
        {
            // The page number is advanced before loading; a tap while a load is running is
            // ignored, so pages are requested one at a time.
            if (HasMoreItems && loadLock.Wait(0))
            {
                // Started without awaiting; LoadNextFashionPageAsync releases the lock taken above
                // once the page is processed.
                LoadNextFashionPageAsync().ConfigureAwait(false);
            }
        }

        void RefreshDataCommandHandler()
        {
            RefreshDataAsync().ConfigureAwait(false);
        }

        void OnSectionChangedCommand()
        {
            NavigateToSectionAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The three item commands differ only in parameter type and all open the same carousel
        /// page.
        /// </summary>
        void OnNewsCommandHandler(FashionNewsItem element)
        {
            NavigateToFashionDetailPageAsync(element).ConfigureAwait(false);
        }

        void OnIconCommandHandler(FashionIconItem element)
        {
            NavigateToFashionDetailPageAsync(element).ConfigureAwait(false);
        }

        void OnTrendCommandHandler(FashionTrendItem element)
        {
            NavigateToFashionDetailPageAsync(element).ConfigureAwait(false);
        }

        #endregion
    }
}
