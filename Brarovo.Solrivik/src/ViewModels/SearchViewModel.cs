/*
 * Keeps one SearchFilter per result type, all built from the same trimmed text when a search
 * starts. It also keeps one list item per type, and the three tabs bind to those items. A search
 * refreshes the three lists concurrently from their first page. Each list then grows page by page
 * as its last row appears, through the shared GetSearchDataAsync helper, which logs failures and
 * returns null. Clearing the search drops the filters and lists, and that turns later refresh and
 * load-more calls into no-ops. The selected tab only decides which list is visible.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The search of SearchPage: one typed text searched in people, stores and news, each in its
    /// own tab and paged list. A person can be mailed or phoned; a news item opens its article.
    /// </summary>
    public class SearchViewModel : BaseViewModel
    {
        public enum SearchTab
        {
            People,
            Stores,
            News
        }

        private readonly ISearchService searchService = DependencyService.Get<ISearchService>();

        private string textSearch;
        /// <summary>
        /// People is the tab shown before the user picks one.
        /// </summary>
        private SearchTab selectedTab = SearchTab.People;

        /// <summary>
        /// Null until the first search and again after DeleteSearch; the refresh and load-more
        /// methods check them before use. Each filter keeps its own page number, so the tabs page
        /// independently.
        /// </summary>
        private SearchFilter peopleFilter;
        private SearchFilter storesFilter;
        private SearchFilter newsFilter;

        private SearchPeopleDataItem searchPeopleData;
        private SearchStoreDataItem searchStoreData;
        private SearchNewsDataItem searchNewsData;

        /// <summary>
        /// Bound to each list's pull-to-refresh indicator; also set to false when there is nothing
        /// to refresh, so the spinner stops.
        /// </summary>
        private bool peopleIsRefreshing;
        private bool storesIsRefreshing;
        private bool newsIsRefreshing;

        public string TextSearch
        {
            get => textSearch;
            set => SetProperty(ref textSearch, value);
        }

        public SearchTab SelectedTab
        {
            get => selectedTab;
            set
            {
                // The three visibility flags are computed from SelectedTab, so each one is
                // re-announced on every change.
                SetProperty(ref selectedTab, value);
                OnPropertyChanged(nameof(ListPeopleIsVisible));
                OnPropertyChanged(nameof(ListStoresIsVisible));
                OnPropertyChanged(nameof(ListNewsIsVisible));
            }
        }

        public bool ListPeopleIsVisible => SelectedTab == SearchTab.People;

        public bool ListStoresIsVisible => SelectedTab == SearchTab.Stores;

        public bool ListNewsIsVisible => SelectedTab == SearchTab.News;

        public SearchPeopleDataItem SearchPeopleData
        {
            get => searchPeopleData;
            set => SetProperty(ref searchPeopleData, value);
        }

        public SearchStoreDataItem SearchStoreData
        {
            get => searchStoreData;
            set => SetProperty(ref searchStoreData, value);
        }

        public SearchNewsDataItem SearchNewsData
        {
            get => searchNewsData;
            set => SetProperty(ref searchNewsData, value);
        }

        public bool PeopleIsRefreshing
        {
            get => peopleIsRefreshing;
            set => SetProperty(ref peopleIsRefreshing, value);
        }

        public bool StoresIsRefreshing
        {
            get => storesIsRefreshing;
            set => SetProperty(ref storesIsRefreshing, value);
        }

        public bool NewsIsRefreshing
        {
            get => newsIsRefreshing;
            set => SetProperty(ref newsIsRefreshing, value);
        }

        public ICommand SearchCommand { get; }
        public ICommand DeleteSearchCommand { get; }
        public ICommand PeopleRefreshCommand { get; }
        public ICommand StoresRefreshCommand { get; }
        public ICommand NewsRefreshCommand { get; }
        public ICommand PeopleItemAppearingCommand { get; }
        public ICommand StoresItemAppearingCommand { get; }
        public ICommand NewsItemAppearingCommand { get; }
        public ICommand NewsItemTappedCommand { get; }
        public ICommand MailTapCommand { get; }
        public ICommand PhoneTapCommand { get; }

        public SearchViewModel() : base(null)
        {
            // The async work is started and not awaited, so each command returns at once.
            SearchCommand = new Command(() => SearchAsync().ConfigureAwait(false));
            DeleteSearchCommand = new Command(DeleteSearch);
            PeopleRefreshCommand = new Command(() => RefreshPeopleAsync().ConfigureAwait(false));
            StoresRefreshCommand = new Command(() => RefreshStoresAsync().ConfigureAwait(false));
            NewsRefreshCommand = new Command(() => RefreshNewsAsync().ConfigureAwait(false));
            // Bound to a list's item-appearing event; the item that appeared decides whether
            // another page is requested.
            PeopleItemAppearingCommand = new Command<PeopleDataItem>(item => LoadMorePeopleAsync(item).ConfigureAwait(false));
            StoresItemAppearingCommand = new Command<StoreDataItem>(item => LoadMoreStoresAsync(item).ConfigureAwait(false));
            NewsItemAppearingCommand = new Command<NewsDataItem>(item => LoadMoreNewsAsync(item).ConfigureAwait(false));
            NewsItemTappedCommand = new Command<NewsDataItem>(OpenNews);
            MailTapCommand = new Command<string>(SendEmail);
            PhoneTapCommand = new Command<string>(MakeCall);
        }

        /// <summary>
        /// Searches the typed text in the three lists, from their first page. An empty text
        /// searches nothing.
        /// </summary>
        public async Task SearchAsync()
        {
            // Whitespace-only text counts as empty, and the current filters and lists are left as
            // they are.
            if (string.IsNullOrWhiteSpace(TextSearch))
            {
                return;
            }

            // Trimmed once so that all three filters search the same text: for "  shoe " each
            // filter gets "shoe".
            string text = TextSearch.Trim();
            peopleFilter = new SearchFilter(ResultType.People.Type, text);
            storesFilter = new SearchFilter(ResultType.Stores.Type, text);
            newsFilter = new SearchFilter(ResultType.News.Type, text);

            // The three refreshes run concurrently, and the search completes only when all three
            // have finished.
            await Task.WhenAll(RefreshPeopleAsync(), RefreshStoresAsync(), RefreshNewsAsync());
        }

        private void DeleteSearch()
        {
            TextSearch = string.Empty;
            // With the filters cleared, later refresh and load-more commands return without
            // calling the service.
            peopleFilter = storesFilter = newsFilter = null;
            SearchPeopleData = null;
            SearchStoreData = null;
            SearchNewsData = null;
        }

        private async Task RefreshPeopleAsync()
        {
            if (peopleFilter == null)
            {
                PeopleIsRefreshing = false;
                return;
            }

            PeopleIsRefreshing = true;
            // The filter goes back to its first page, and cache invalidation is requested, so a
            // pull-to-refresh starts the list over.
            peopleFilter.ResetPaging();
            var data = await GetSearchDataAsync<SearchPeopleData>(peopleFilter, true);
            // The list is replaced by a new item rather than appended to; if the request failed,
            // null is passed in.
            SearchPeopleData = new SearchPeopleDataItem(data);
            PeopleIsRefreshing = false;
        }

        private async Task RefreshStoresAsync()
        {
            if (storesFilter == null)
            {
                StoresIsRefreshing = false;
                return;
            }

            StoresIsRefreshing = true;
            storesFilter.ResetPaging();
            var data = await GetSearchDataAsync<SearchStoreData>(storesFilter, true);
            SearchStoreData = new SearchStoreDataItem(data);
            StoresIsRefreshing = false;
        }

        private async Task RefreshNewsAsync()
        {
            if (newsFilter == null)
            {
                NewsIsRefreshing = false;
                return;
            }

            NewsIsRefreshing = true;
            newsFilter.ResetPaging();
            var data = await GetSearchDataAsync<SearchNewsData>(newsFilter, true);
            SearchNewsData = new SearchNewsDataItem(data);
            NewsIsRefreshing = false;
        }

        /// <summary>
        /// The last person shown asks for the next page, while there are more.
        /// </summary>
        private async Task LoadMorePeopleAsync(PeopleDataItem item)
        {
            var list = SearchPeopleData;
            // Only the last row triggers loading, because IndexOf must equal Count - 1. For 20
            // rows the request fires when index 19 appears, and an item not in the list gives -1
            // and is ignored. Nothing loads after the last page or before a search.
            if (peopleFilter == null || list?.PeopleDataItems == null || list.IsLastPage || list.PeopleDataItems.IndexOf(item) != list.PeopleDataItems.Count - 1)
            {
                return;
            }

            // The page advances before the request, so the filter already points at the next page
            // when GetSearchDataAsync runs.
            peopleFilter.IncrementPage();
            // The new page is appended to the list object captured at the start of the method,
            // even if a new search has replaced SearchPeopleData in the meantime.
            list.AddMorePeopleData(await GetSearchDataAsync<SearchPeopleData>(peopleFilter, false));
        }

        private async Task LoadMoreStoresAsync(StoreDataItem item)
        {
            var list = SearchStoreData;
            if (storesFilter == null || list?.StoreDataItems == null || list.IsLastPage || list.StoreDataItems.IndexOf(item) != list.StoreDataItems.Count - 1)
            {
                return;
            }

            storesFilter.IncrementPage();
            list.AddMoreStoreData(await GetSearchDataAsync<SearchStoreData>(storesFilter, false));
        }

        private async Task LoadMoreNewsAsync(NewsDataItem item)
        {
            var list = SearchNewsData;
            if (newsFilter == null || list?.NewsDataItems == null || list.IsLastPage || list.NewsDataItems.IndexOf(item) != list.NewsDataItems.Count - 1)
            {
                return;
            }

            newsFilter.IncrementPage();
            list.AddMoreNewsData(await GetSearchDataAsync<SearchNewsData>(newsFilter, false));
        }

        /// <summary>
        /// Every search request goes through here. Exceptions are logged and turned into null, so
        /// callers get null both for failures and for a null answer from the service.
        /// </summary>
        private async Task<T> GetSearchDataAsync<T>(SearchFilter filter, bool invalidateCache) where T : SearchData
        {
            try
            {
                return await searchService.GetSearchDataAsync<T>(filter, invalidateCache);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                return null;
            }
        }

        private void OpenNews(NewsDataItem news)
        {
            if (string.IsNullOrEmpty(news?.ArticleId))
            {
                return;
            }

            // The article id is appended as a path segment to the articles detail route, and the
            // navigation is not awaited.
            NavigationServiceFacade.NavigateAsync($"{RoutesConstants.ARTICLES_DETAIL_ROUTE}/{news.ArticleId}").ConfigureAwait(false);
        }

        private void SendEmail(string email)
        {
            // Null or empty addresses and numbers are ignored rather than handed to the platform.
            if (!string.IsNullOrEmpty(email))
            {
                PlatformService.SendEmail(email);
            }
        }

        private void MakeCall(string phone)
        {
            if (!string.IsNullOrEmpty(phone))
            {
                PlatformService.MakeCall(phone);
            }
        }
    }
}
