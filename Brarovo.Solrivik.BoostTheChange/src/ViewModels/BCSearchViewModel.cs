/*
 * Drives a search screen. Each change of SearchText builds a BCSearchRequest from the text, the
 * single-choice content filter (all, observations or projects) and the chosen category or
 * subcategory, then asks IBCSearchService for a page of results. Filter taps update the selection
 * flags and rerun the same search. LoadMoreCommand advances the stored request's page and appends
 * the results to SearchResultsPageItem. A CancellationTokenSource replaced on every call makes
 * each new search discard the results of any earlier call still awaiting the service. Tapped
 * results open observation or project detail pages; the observation page receives
 * RefreshCommandHandler, which reruns the current search.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCSearchViewModel : BCBaseViewModel
    {
        #region Private BindableProperties

        private string searchText;

        private string totalResults;

        #endregion

        #region Public BindableProperties

        public string SearchText
        {
            get { return searchText; }
            // Every assignment, including each keystroke from a bound entry, starts a new search
            // without awaiting it. NoResultText2 is then rebuilt from the new text.
            set
            {
                SetProperty(ref searchText, value);
                UpdateCurrentFilterResults();

                NoResultText2 = string.Format(TextResources.bc_search_no_results_text_2, value);
            }
        }

        public string TotalResults
        {
            get { return totalResults; }
            set { SetProperty(ref totalResults, value); }
        }

        private string noResultText2;

        public string NoResultText2
        {
            get { return noResultText2; }
            set { SetProperty(ref noResultText2, value); }
        }

        #region SearchResults

        private BCSearchPageItem searchResultsPageItem;

        public BCSearchPageItem SearchResultsPageItem
        {
            get { return searchResultsPageItem; }
            set { SetProperty(ref searchResultsPageItem, value); }
        }

        #endregion

        #region Filters

        private System.Collections.ObjectModel.ObservableCollection<CategoryItem> categoryItems;

        public System.Collections.ObjectModel.ObservableCollection<CategoryItem> CategoryItems
        {
            get { return categoryItems; }
            set { SetProperty(ref categoryItems, value); }
        }

        private CategoryItem selectedCategory;

        public CategoryItem SelectedCategory
        {
            get { return selectedCategory; }
            set { SetProperty(ref selectedCategory, value); }
        }

        private System.Collections.ObjectModel.ObservableCollection<SubCategoryItem> selectedSubcategoryItems;

        public System.Collections.ObjectModel.ObservableCollection<SubCategoryItem> SelectedSubcategoryItems
        {
            get { return selectedSubcategoryItems; }
            // Visibility follows only whether the list is null, so an empty subcategory list still
            // shows as visible.
            set
            {
                SetProperty(ref selectedSubcategoryItems, value);
                if (selectedSubcategoryItems is not null)
                {
                    SelectedSubcategoriesVisible = true;
                }
                else
                {
                    SelectedSubcategoriesVisible = false;
                }
            }
        }

        /// <summary>
        /// AllSelected, ObservationsSelected and ProjectsSelected form one choice that the filter
        /// handlers keep exclusive; only "all" starts true.
        /// </summary>
        private bool allSelected = true;

        public bool AllSelected
        {
            get { return allSelected; }
            set { SetProperty(ref allSelected, value); }
        }

        private bool noResultsFoundVisible;

        public bool NoResultsFoundVisible
        {
            get { return noResultsFoundVisible; }
            set { SetProperty(ref noResultsFoundVisible, value); }
        }

        private bool selectedSubcategoriesVisible;

        public bool SelectedSubcategoriesVisible
        {
            get { return selectedSubcategoriesVisible; }
            set { SetProperty(ref selectedSubcategoriesVisible, value); }
        }

        private bool observationsSelected;

        public bool ObservationsSelected
        {
            get { return observationsSelected; }
            set { SetProperty(ref observationsSelected, value); }
        }

        private bool projectsSelected;

        public bool ProjectsSelected
        {
            get { return projectsSelected; }
            set { SetProperty(ref projectsSelected, value); }
        }

        #endregion;

        private string emptySearchImageUrl;

        public string EmptySearchImageUrl
        {
            get { return emptySearchImageUrl; }
            set { SetProperty(ref emptySearchImageUrl, value); }
        }

        #endregion

        #region ICommands

        //Filters
        public System.Windows.Input.ICommand FilterAllTapCommand { get; }

        public System.Windows.Input.ICommand FilterObservationsTapCommand { get; }

        public System.Windows.Input.ICommand FilterProjectsTapCommand { get; }

        public System.Windows.Input.ICommand CategoryTapCommand { get; }

        public System.Windows.Input.ICommand SubcategoryTapCommand { get; }

        //Results
        public System.Windows.Input.ICommand CreateObservationCommand { get; }

        public System.Windows.Input.ICommand LoadMoreCommand { get; }

        #endregion

        #region Services

        readonly IBCSearchService searchService = DependencyService.Get<IBCSearchService>();

        #endregion

        #region Local Members

        /// <summary>
        /// Replaced on each search. Cancelling the previous source makes that older call drop its
        /// results after its await.
        /// </summary>
        private CancellationTokenSource searchCancellationSource;

        /// <summary>
        /// True while a load-more request is pending. It blocks further load-more calls but not
        /// fresh searches, which reset it.
        /// </summary>
        private bool loadMoreInProgress;

        #endregion

        #region Session Data

        /// <summary>
        /// Last request built by a fresh search. Load-more advances its page instead of building a
        /// new one.
        /// </summary>
        BCSearchRequest searchRequest;

        #endregion

        public BCSearchViewModel()
        {
            #region Images

            // Any exception while reading or converting the configured image leaves
            // EmptySearchImageUrl null.
            try
            {
                string imageUrl = ConfigurationFacade.Configuration.BoostTheChange["emptySearchImage"].ToString();
                imageUrl = RouterUtils.GetGraphQLUrlImage(imageUrl,RouterUtils.ErrorImageEnum.Search);
                EmptySearchImageUrl = imageUrl;
            }
            catch (System.Exception)
            {
            }


            #endregion

            FilterAllTapCommand = new Command(FilterAllTapCommandHandler);
            FilterObservationsTapCommand = new Command(FilterObservationsTapCommandHandler);
            FilterProjectsTapCommand = new Command(FilterProjectsTapCommandHandler);
            CategoryTapCommand = new Command<CategoryItem>(CategoryTapCommandHandler);
            SubcategoryTapCommand = new Command<SubCategoryItem>(SubcategoryTapCommandHandler);

            CreateObservationCommand = new Command(CreateObservationCommandHandler);
            LoadMoreCommand = new Command(LoadMoreCommandHandler);

            // Initialization runs without being awaited and completes after the root page's global
            // categories have loaded.
            InitializePageAsync();
        }

        #region Public Methods

        public async System.Threading.Tasks.Task InitializePageAsync()
        {
            await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

            //Filtros default
            CategoryItems = BCGlobals.CategoryPageItem.GetCategoryItemsCopy();

            // Clears every category flag and every subcategory flag, so the first search is
            // unfiltered by category.
            foreach (CategoryItem item in CategoryItems)
            {
                item.Selected = false;
                foreach (SubCategoryItem subcategory in item.SubCategoryItems)
                {
                    subcategory.Selected = false;
                }
            }
        }

        private void FilterAllTapCommandHandler()
        {
            // Tapping the filter that is already active does nothing and does not rerun the
            // search; the same holds for the other two filter handlers.
            if (!AllSelected)
            {
                AllSelected = true;
                ObservationsSelected = false;
                ProjectsSelected = false;
                UpdateCurrentFilterResults();
            }
        }

        private void FilterObservationsTapCommandHandler()
        {
            if (!ObservationsSelected)
            {
                AllSelected = false;
                ObservationsSelected = true;
                ProjectsSelected = false;
                UpdateCurrentFilterResults();
            }
        }

        private void FilterProjectsTapCommandHandler()
        {
            if (!ProjectsSelected)
            {
                AllSelected = false;
                ObservationsSelected = false;
                ProjectsSelected = true;
                UpdateCurrentFilterResults();
            }
        }

        private void CategoryTapCommandHandler(Model.CategoryItem categoryItem)
        {
            // Tapping the selected category clears the category and hides its subcategories.
            // Otherwise only the tapped category stays selected and its subcategory list is shown.
            // Subcategory flags under a previously chosen category are left as they were.
            if (categoryItem.Selected)
            {
                categoryItem.Selected = false;
                SelectedCategory = null;
                SelectedSubcategoryItems = null;
            }
            else
            {
                foreach (CategoryItem item in CategoryItems)
                {
                    item.Selected = false;
                }

                categoryItem.Selected = true;
                SelectedCategory = categoryItem;
                SelectedSubcategoryItems = SelectedCategory.SubCategoryItems;
            }

            UpdateCurrentFilterResults();
        }

        /// <summary>
        /// Toggles one subcategory, and at most one stays selected. It walks SelectedCategory's
        /// list, so it relies on a category being selected.
        /// </summary>
        private void SubcategoryTapCommandHandler(Model.SubCategoryItem subcategoryItem)
        {
            if (subcategoryItem.Selected)
            {
                subcategoryItem.Selected = false;
            }
            else
            {
                foreach (SubCategoryItem item in SelectedCategory.SubCategoryItems)
                {
                    item.Selected = false;
                }

                subcategoryItem.Selected = true;
            }

            UpdateCurrentFilterResults();
        }

        private void CreateObservationCommandHandler()
        {
            // Unlike the projects screen, null is registered, so no refresh command is handed to
            // the root page.
            BCRootPage.RootPageInstance.RegisterProcessFirstPage(null);
            var observationCategoryPage = new BCObservationCategoryPage()
            {
                BindingContext = new BCObservationCategoryViewModel()
            };
            Navigation.PushAsync(observationCategoryPage);
        }

        private void LoadMoreCommandHandler()
        {
            UpdateCurrentFilterResults(incrementPage: true);
        }

        async System.Threading.Tasks.Task UpdateCurrentFilterResults(bool incrementPage = false)
        {
            // Extra load-more calls are ignored while one is pending; fresh searches always
            // proceed.
            if (incrementPage && loadMoreInProgress) { return; }

            // Cancelling first ensures that only the newest call writes TotalResults and the
            // result list.
            searchCancellationSource?.Cancel();
            searchCancellationSource = new CancellationTokenSource();
            var token = searchCancellationSource.Token;
            // Only a load-more call marks itself pending, and a fresh search clears any pending
            // mark.
            loadMoreInProgress = incrementPage;

            NoResultsFoundVisible = false;

            // Empty text clears the request and the results without calling the service, so a
            // later load-more has no request to advance.
            if (string.IsNullOrEmpty(searchText))
            {
                searchRequest = null;
                SearchResultsPageItem = null;
                return;

            }

            if (incrementPage)
            {
                searchRequest.IncrementPage();
            }
            else
            {
                // A selected subcategory overrides the category. For example, with a parent
                // SubCategoryId of "A" and a selected subcategory "B", the request uses "B"; with
                // no subcategory selected it uses "A"; with no category selected it uses null.
                var categoryId = SelectedCategory?.CategoryParent?.SubCategoryId;
                categoryId = SelectedCategory?.SubCategoryItems?.FirstOrDefault(x => x.Selected)?.SubCategoryId ?? categoryId;
                searchRequest = new BCSearchRequest(string.IsNullOrEmpty(searchText) ? null : searchText, categoryId, ObservationsSelected, ProjectsSelected);
            }
            
            if (token.IsCancellationRequested) { return; };

            var results = await searchService.GetSearchResultsAsync(searchRequest);            

            // If a newer call cancelled this token during the await, these results are dropped and
            // loadMoreInProgress is left for the newer call.
            if (token.IsCancellationRequested) { return; }

            loadMoreInProgress = false;

            // A missing PageInfo counts as 0 results.
            TotalResults = string.Format(TextResources.bc_search_results_count, results.PageInfo?.TotalElements ?? 0);

            if (incrementPage)
            {
                // Results are appended to the current list; if no list exists, they are not shown.
                SearchResultsPageItem?.Add(results);
            }
            else
            {
                SearchResultsPageItem = new BCSearchPageItem(results);
            }
            // ?? binds tighter than ?:, so this shows the "no results" message when the result
            // list is null or empty.
            NoResultsFoundVisible = SearchResultsPageItem?.SearchResults?.Any() ?? false ? false : true;



        }

        public void GoToObservationDetail(Model.ObservationBaseItem observationTapped)
        {
            // The observation's StructureId decides the runtime type used for the cast. A match
            // with the configured observationStructureId is treated as ObservationItem, and
            // anything else as ObservationSummaryItem.
            if (observationTapped.StructureId == ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString())
            {
                Navigation.PushAsync(new BCObservationDetailPage(false, RefreshCommandHandler)
                {
                    BindingContext = new BCObservationDetailViewModel((ObservationItem)observationTapped, observationTapped.HasGroup, null)
                });
            }
            else
            {
                Navigation.PushAsync(new BCObservationDetailPage(false, RefreshCommandHandler)
                {
                    BindingContext = new BCObservationDetailViewModel((ObservationSummaryItem)observationTapped, observationTapped.HasGroup, null)
                });
            }
        }

        /// <summary>
        /// Handed to the observation detail page as a callback. It reruns a fresh search with the
        /// current text and filters.
        /// </summary>
        private void RefreshCommandHandler()
        {
            UpdateCurrentFilterResults();           
        }

        /// <summary>
        /// A null project is ignored; otherwise a detail page bound to that project is pushed.
        /// </summary>
        public void ProjectDetail(BCProjectItem projectItem)
        {
            if (projectItem is not null)
            {
                Navigation.PushAsync(new BCProjectDetailPage()
                {
                    BindingContext = new BCProjectDetailViewModel(projectItem)
                });
            }
        }

        #endregion
    }
}
