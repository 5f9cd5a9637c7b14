/*
 * Runs a free-text journal article search as the user types, and lets the user page through and
 * open the results. Setting SearchText starts DoSearchWith without awaiting it. That method asks
 * the journal service for the first page through GetArticlesBySearchInput and swaps the contents
 * of the bound SearchResults on the main thread. The request of the last search that returned
 * items is kept in lastSuccessfulRequest, and the load-more command advances that same object one
 * page at a time and appends what comes back. Tapping a result pushes an article detail page that
 * takes this view model's Title and FriendlyUrl.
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
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class JournalSearchViewModel : BaseViewModel, IFriendlyUrl
    {
        /// <summary>
        /// Request of the latest search that returned items, null until one has. Load-more changes
        /// its page in place, so a later successful search restarts paging from its own first page.
        /// </summary>
        private JournalArticleSearchRequest lastSuccessfulRequest;

        private string searchText;
        private RangeEnabledObservableCollection<JournalSearchItem> searchResults;
        private string logoNavigationBar;

        public IJournalService JournalService { get; private set; }

        public string FriendlyUrl { get; set; }
        public string SearchText 
        {
            get => searchText;

            set
            {
                SetProperty(ref searchText, value);

                // The search is fire-and-forget: the setter returns at once and results arrive
                // later on the main thread. Errors are logged inside DoSearchWith and never reach
                // the setter's caller.
                DoSearchWith(value).ConfigureAwait(false);
            }
        }

        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }

        public RangeEnabledObservableCollection<JournalSearchItem> SearchResults
        {
            get => searchResults;
            set => SetProperty(ref searchResults, value);
        }

        public ICommand SearchResultItemTappedCommand { get; private set; }
        public ICommand LoadMoreSearchResultsCommand { get; private set; }

        public JournalSearchViewModel() : base(null)
        {
            JournalService = DependencyService.Get<IJournalService>();
            SearchResults = new RangeEnabledObservableCollection<JournalSearchItem>();

            SearchResultItemTappedCommand = new Command<JournalSearchItem>(SearchResultItemTappedCommandHandler);
            LoadMoreSearchResultsCommand = new Command(LoadMoreSearchResultsCommandHandler);
            // The Journal configuration entry must be a Dictionary<string, object> holding an
            // imageDetailNavigationBar key; otherwise the cast or the indexer throws and
            // construction fails.
            LogoNavigationBar = ((Dictionary<string, object>)ConfigurationFacade.Configuration.Journal)["imageDetailNavigationBar"].ToString().GetGraphQLUrlImage();
        }

        private void SearchResultItemTappedCommandHandler(JournalSearchItem tappedSearchItem)
        {
            NavigateToArticleDetail(tappedSearchItem).ConfigureAwait(false);
        }

        private void LoadMoreSearchResultsCommandHandler()
        {
            if (lastSuccessfulRequest == null)
            {
                return;
            }

            // The page is advanced before the call and stays advanced even if the call throws or
            // returns nothing, so the next tap asks for the page after that.
            lastSuccessfulRequest.IncrementPage();

            Task.Run(async () =>
            {
                try
                {
                    var results = await JournalService.GetArticlesByInputSearch(lastSuccessfulRequest).ConfigureAwait(false);

                    if (results == null || !results.Any())
                    {
                        return;
                    }

                    var newPageFoundItems = results.Select(a => new JournalSearchItem(a));

                    // Items are appended on the main thread because SearchResults is bound to the
                    // UI. The lazy Select projection into JournalSearchItem runs there too, when
                    // AddRange enumerates it.
                    Device.BeginInvokeOnMainThread(() => { SearchResults.AddRange(newPageFoundItems); });
                }
                catch (Exception ex)
                {
                    log.WriteLine(ex);
                }
            });
        }

        private async Task NavigateToArticleDetail(JournalSearchItem article)
        {
            if (article == null)
                return;

            try
            {
                // Wraps the raw content of the tapped result as a detail item. The same false flag
                // is passed both here and to the detail view model.
                var item = new JournalArticleItem(article.RawContent, false);
                await Navigation.PushAsync(new JournalArticleDetailPage
                {
                    BindingContext = new JournalArticleDetailViewModel(item, false)
                    {
                        Title = Title,
                        FriendlyUrl = FriendlyUrl 
                    }
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task DoSearchWith(string inputSearch)
        {
            try
            {
                // Clearing the text empties the list only when there is something to clear. Empty
                // input with no results returns at the next check without making a request.
                if (string.IsNullOrEmpty(inputSearch) && SearchResults.Any())
                {
                    Device.BeginInvokeOnMainThread(() => { SearchResults.Clear(); });
                    return;
                }

                //Init Search
                if (string.IsNullOrEmpty(inputSearch))
                {
                    return;
                }

                var itemsFound = await GetArticlesBySearchInput(inputSearch).ConfigureAwait(false);
                // A search with no hits leaves the previous results on screen, and
                // lastSuccessfulRequest keeps pointing at the earlier search.
                if (itemsFound == null || !itemsFound.Any())
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Clear and AddRange run in one main-thread callback, so the list switches
                    // from the old results to the new ones in a single step.
                    SearchResults.Clear();
                    SearchResults.AddRange(itemsFound);
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns null when the service gives null or an empty list. Only a non-empty result
        /// records the request for later paging.
        /// </summary>
        private async Task<IEnumerable<JournalSearchItem>> GetArticlesBySearchInput(string inputSearch)
        {
            var request = new JournalArticleSearchRequest(inputSearch);

            var searchResult = await JournalService.GetArticlesByInputSearch(request);

            if (searchResult == null || !searchResult.Any())
            {
                return null;
            }

            lastSuccessfulRequest = request;
            return searchResult.Select(a => new JournalSearchItem(a));
        }
    }
}
