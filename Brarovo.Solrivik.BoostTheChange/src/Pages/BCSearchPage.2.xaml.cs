/*
 * Drives a popup search page over a catalogue of actions: typing and the search button both lead
 * to one routine that picks a query mode from the typed text, fetches actions through
 * SearchService, stores them in StaticInfoList and flags the categories they belong to. lastSearch
 * throttles short typed terms, lastSearchText stops a repeated term from being fetched again, and
 * loadingSearch is raised while a search runs. Picking a result narrows the list to that one
 * action and switches the view to its details.
 */
using Brarovo.Solrivik.BoostTheChange.Models;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Helpers;
using Brarovo.Solrivik.Service.TokenNamespace;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCSearchPage : BCSearchPageXaml, IClosable
    {
        public BCSearchPage()
        {
            // InitContainer runs first, so the action list exists before the XAML controls are
            // built and InitData runs.
            InitContainer();
            InitializeComponent();
            InitData();
        }

        public async Task Close()
        {
            // Removes this page from the popup navigation stack that shows it.
            await PopupNavigation.Instance.RemovePageAsync(this);
        }

        /// <summary>
        /// Hides the base InitContainer but still calls it, then starts from an empty action list.
        /// </summary>
        new void InitContainer()
        {
            base.InitContainer();
            staticInfoList = new List<BCEngine>();
        }

        /// <summary>
        /// Time of the last search request, shared by typing, the search button and PerformSearch;
        /// it starts at construction time.
        /// </summary>
        DateTime lastSearch = DateTime.Now;
        async void OnTerm(object sender, TextChangedEventArgs args)
        {
            var currentTime = DateTime.Now;
            var elapsedTime = (currentTime - lastSearch).TotalMilliseconds;
            // Skips a term only when all three hold: it arrives within ScrollWaitTimeout ms of the
            // last search, it has fewer than 3 characters, and the app is not in design mode. So
            // "ab" typed quickly is ignored, while "abc" is searched at once.
            if (elapsedTime < ScrollWaitTimeout && searchBar.Text.Length < 3 &&
                !SolrivikDefine.IsDesignMode)
                return;

            lastSearch = currentTime;
            await PerformSearch(true);
        }

        void OnScrolled(object sender, ItemsViewScrolledEventArgs args)
        {
            // With results on screen, scrolling takes focus off the search bar; with none, it
            // gives focus back to the bar.
            if (filterBuilds != null && filterBuilds.Count > 0)
                searchBar.Unfocus();
            else
                searchBar.Focus();
        }

        async void OnSearchClicked(object sender, EventArgs args)
        {
            lastSearch = DateTime.Now;
            await PerformSearch(false);
        }

        async Task PerformSearch(bool isDelayable)
        {
            // Every search path restamps lastSearch here, so the typing throttle measures from the
            // most recent request of any kind.
            lastSearch = DateTime.Now;
            await SearchCollection();
        }

        async Task SearchCollection()
        {
            itemsView.NotFoundVisible = false;
            searchBarResults.IsVisible = true;
            foreach (BCListIcons icon in searchBarResults.Icons)
                icon.IsVisible = false;
            var data = searchBar.Text;
            // A term equal to the last one searched stops here, after the not-found view and icons
            // were already hidden, and before loadingSearch is raised.
            if (data == lastSearchText)
                return;
            lastSearchText = data;
            var isActionLimit = false;
            if (data.Length >= 3)
            {
                var name =  data.RemoveDiacritics();
                // More than three space-separated parts marks the term as too broad: "a b c d"
                // splits into 4 and sets the flag, while "a  b" with a double space already yields
                // 3 parts.
                isActionLimit = name.Split(' ').Length > 3;
            }
            loadingSearch = true;
            staticInfoList = new List<BCEngine>();
            foreach (var category in categories)
                category.HasCoincidence = false;
            // The special term _LT50_ fetches the first 50 actions with an empty name filter, only
            // while the pin limit is valid; otherwise StaticInfoList is not assigned.
            if (data == "_LT50_")
            {
                if (await SolrivikDefine.PinLimit.IsValidPinLimit())
                {
                    var resultPin = await SearchService.Instance.GetActionList(
                        page: 0,
                        pageSize: 50,
                        name: ""
                    );
                    if (resultPin.Successful)
                        StaticInfoList = resultPin.Lines[0].actions;
                    else
                        StaticInfoList = new List<BCEngine>();

                    foreach (BCEngine engine in StaticInfoList)
                        foreach (BCCategory cat in categories)
                            if (engine.dimension == cat.Uuid)
                                cat.HasCoincidence = true;
                }
            }
            else if (!data.IsNullOrEmpty() && (data.Length < 3 || isActionLimit))
            {
                // Short or too broad terms assign nothing to StaticInfoList; they call
                // GetCategorizedActions and show every category icon instead.
                await SearchService.Instance.GetCategorizedActions();
                searchBarResults.IsVisible = true;
                foreach (BCListIcons icon in searchBarResults.Icons)
                {
                    icon.IsVisible = true;
                }
            }
            else if (data.Length >= 3)
            {
                var isPinLimit = await SolrivikDefine.PinLimit.IsValidPinLimit();
                if (isPinLimit)
                {
                    var result = await SearchService.Instance.GetActionList(
                        page: 0,
                        pageSize: ActionService.DEFAULT_PAGE_SIZE,
                        name: data.RemoveDiacritics()
                    );
                    
                    // A successful result is read from its first line, so it is expected to carry
                    // at least one; a failure leaves an empty list.
                    if (result.Successful)
                        StaticInfoList = result.Lines[0].actions;
                    else
                        StaticInfoList = new List<BCEngine>();


                    foreach (BCEngine engine in StaticInfoList)
                    {
                        foreach (BCCategory cat in categories)
                        {
                            if (engine.dimension == cat.Uuid)
                                cat.HasCoincidence = true;
                        }
                    }

                    // Name results replace the icon panel that was shown at the start.
                    searchBarResults.IsVisible = false;

                }
            }
            else
            {
                var categoryUuid = categories
                    .Where(c => c.Selected)
                    .Select(c => c.Uuid)
                    .FirstOrDefault();

                // "_FAV_" is not a real category: it becomes categoriesStr null with onlyFavorites
                // true, while any other uuid, or null when none is selected, is passed as is with
                // onlyFavorites false.
                var favorites = categoryUuid == "_FAV_";
                categoryUuid = favorites ? null : categoryUuid;

                var result = await SearchService.Instance.GetActionList(
                    page: 0,
                    pageSize: ActionService.DEFAULT_PAGE_SIZE,
                    name: null,
                    categoriesStr: categoryUuid,
                    onlyFavorites: favorites
                );
                if (result.Successful)
                    StaticInfoList = result.Lines[0].actions;
                else
                    StaticInfoList = new List<BCEngine>();

                foreach (var engine in StaticInfoList)
                {
                    foreach (var cat in categories)
                    {
                        if (engine.dimension == cat.Uuid)
                            cat.HasCoincidence = true;
                    }
                }
            }

            if (StaticInfoList.Count > 0)
            {
                itemsView.MessageNotFound = "";
                itemsView.NotFoundVisible = false;
            }
            else
            {
                itemsView.MessageNotFound = Texts._BCTextNotFound;
                // With an empty list, the not-found view shows only for a term of 3 or more
                // characters or when some category uuid starts with '_', and never for a too broad
                // term.
                if (!isActionLimit)
                    itemsView.NotFoundVisible = data.Length >= 3 ||
                        categories.Any(c => c.Uuid[0] == '_');
                else
                    itemsView.NotFoundVisible = false;
            }

            loadingSearch = false;
        }

        private void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            if (e?.CurrentSelection?.FirstOrDefault() is BCEngine item)
            {
                // Clearing the selection lets the same item be picked again; the empty selection
                // this raises fails the BCEngine check above.
                itemsView.SelectedItem = null;
                searchBar.Unfocus();
                searchBarResults.Unfocus();
                // The chosen action becomes the only entry, shown in the info table from the first
                // indicator position with the next arrow hidden.
                staticInfoList = new List<BCEngine> {item};
                SetTableInfoType("info");
                ChildIndicator.Index = 0;
                ShowNextArrow = false;
            }
        }
    }
}
