/*
 * Loads a list of projects and lets the user narrow it to one category. After the root page's
 * global categories load, InitializePageAsync clears every category flag and fetches the
 * unfiltered first page. Tapping "all" or a category updates the single-choice selection and
 * reruns UpdateCurrentFilterResults. That method either builds a fresh request, or advances the
 * stored request's page and appends results. It uses the category request when some category is
 * selected and the unfiltered request otherwise. The total project count is formatted only once,
 * from the first unfiltered page.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCProjectsViewModel : BCBaseViewModel
    {

        #region Private BindableProperties

        #region SessionValues (Filters)

        /// <summary>
        /// Request behind the unfiltered list. It is kept between calls so that load-more can
        /// advance its page.
        /// </summary>
        BCProjectsRequest projectsRequest;

        /// <summary>
        /// Request behind the category-filtered list. It is kept so that load-more can advance its
        /// page.
        /// </summary>
        BCProjectsByCategoryRequest projectsByCategoryRequest;

        /// <summary>
        /// Set once ProjectsCount has been filled, so the count text is written only once per view
        /// model.
        /// </summary>
        private bool hasProjectsCount = false;

        #endregion

        #endregion

        #region Public BindableProperties

        #region SessionValues (Filters)

        private string projectsCount;

        public string ProjectsCount
        {
            get { return projectsCount; }
            set { SetProperty(ref projectsCount, value); }
        }

        private System.Collections.ObjectModel.ObservableCollection<CategoryItem> categoryItems;

        public System.Collections.ObjectModel.ObservableCollection<CategoryItem> CategoryItems
        {
            get { return categoryItems; }
            set { SetProperty(ref categoryItems, value); }
        }

        #endregion

        private BCProjectPageItem projectPageItem;

        public BCProjectPageItem ProjectPageItem
        {
            get { return projectPageItem; }
            set { SetProperty(ref projectPageItem, value); }
        }

        /// <summary>
        /// True while no category filter is active. It starts true to match the cleared category
        /// flags set during initialization.
        /// </summary>
        bool allSelected = true;

        public bool AllSelected
        {
            get { return allSelected; }
            set { SetProperty(ref allSelected, value); }
        }

        //ResultsMore
        private bool isRefreshing;

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        private bool noResults = false;

        public bool NoResults
        {
            get { return noResults; }
            set { SetProperty(ref noResults, value); }
        }

        #endregion

        #region ICommands

        //Filters
        public System.Windows.Input.ICommand FilterAllTapCommand { get; }

        public System.Windows.Input.ICommand CategoryTapCommand { get; }

        //ResultsMore
        public System.Windows.Input.ICommand RefreshCommand { get; }

        public System.Windows.Input.ICommand LoadMoreCommand { get; }

        //NewObservation
        public System.Windows.Input.ICommand PlusIconTappedCommand { get; }

        #endregion

        #region Services

        readonly IBCHomeService bcHomeService = DependencyService.Get<IBCHomeService>();

        readonly IBCProjectService bcProjectService = DependencyService.Get<IBCProjectService>();

        #endregion

        /// <summary>
        /// InitializePageAsync is started without awaiting it, so the first load happens later,
        /// once global categories are available.
        /// </summary>
        public BCProjectsViewModel()
        {
            FilterAllTapCommand = new Command(FilterAllTapCommandHandler);
            CategoryTapCommand = new Command<CategoryItem>(CategoryTapCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            LoadMoreCommand = new Command(LoadMoreCommandHandler);
            PlusIconTappedCommand = new Command(PlusIconTappedCommandHandler);

            InitializePageAsync();
        }

        #region Public Methods

        public async System.Threading.Tasks.Task InitializePageAsync()
        {
            // Waits for the root page's category load so that BCGlobals.CategoryPageItem is
            // populated before it is read.
            await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

            //Filtros default
            CategoryItems = BCGlobals.CategoryPageItem.GetCategoryItemsCopy();

            if (CategoryItems is not null)
            {
                // Every category flag is cleared, so the first load takes the unfiltered path and
                // also fills ProjectsCount.
                foreach (CategoryItem item in CategoryItems)
                {
                    item.Selected = false;
                }

                UpdateCurrentFilterResults();
            }
        }

        private void FilterAllTapCommandHandler()
        {
            // Tapping "all" while it is already active skips the reset but still reloads the list.
            if (!AllSelected)
            {
                if (CategoryItems is not null)
                {
                    foreach (CategoryItem item in CategoryItems)
                    {
                        item.Selected = false;
                    }
                }
                AllSelected = true;
            }

            UpdateCurrentFilterResults();
        }

        private void CategoryTapCommandHandler(Model.CategoryItem categoryItem)
        {
            // Tapping the already selected category does not deselect it; it only reloads.
            // Otherwise only the tapped category is left selected.
            if (!categoryItem.Selected)
            {
                if (CategoryItems is not null)
                {
                    foreach (CategoryItem item in CategoryItems)
                    {
                        item.Selected = false;
                    }
                }

                categoryItem.Selected = true;
                AllSelected = false;
            }

            UpdateCurrentFilterResults();
        }

        /// <summary>
        /// The first selected category decides which request is used. With incrementPage false, a
        /// new request replaces ProjectPageItem and NoResults. With incrementPage true, the stored
        /// request moves to its next page and the results are appended.
        /// </summary>
        private async void UpdateCurrentFilterResults(bool incrementPage = false)
        {
            Service.Model.BCProjectPage projectPage = null;
            if (CategoryItems is not null)
            {
                foreach (CategoryItem item in CategoryItems)
                {
                    if (item.Selected)
                    {
                        if (!incrementPage)
                        {
                            // The request is keyed by the category's parent SubCategoryId, and
                            // that id is null when CategoryParent is null.
                            projectsByCategoryRequest = new BCProjectsByCategoryRequest(item.CategoryParent?.SubCategoryId);
                            Service.Model.BCProjectPage bcProjectPageByCategory =
                                await bcProjectService.GetProjectsByCategory(projectsByCategoryRequest);
                            ProjectPageItem = new BCProjectPageItem(bcProjectPageByCategory);
                            NoResults = ProjectPageItem.BCProjectItems.IsNullOrEmpty();
                        }
                        else
                        {
                            //Load more data
                            if (projectsByCategoryRequest is null || ProjectPageItem is null)
                            {
                                // Load-more before any first page exists for this filter does
                                // nothing.
                                return;
                            }
                            projectsByCategoryRequest.IncrementPage();
                            ProjectPageItem.Add(await bcProjectService.GetProjectsByCategory(projectsByCategoryRequest));
                        }

                        // Returning here skips the unfiltered path and the count update, so a
                        // filtered load never changes ProjectsCount.
                        return;
                    }
                }
            }
            // Reached only when no category is selected.
            if (!incrementPage)
            {
                projectsRequest = new BCProjectsRequest();
                projectPage = await bcProjectService.GetProjects(projectsRequest);
                ProjectPageItem = new BCProjectPageItem(projectPage);
                NoResults = ProjectPageItem.BCProjectItems.IsNullOrEmpty();
            }
            else
            {
                //Load more data
                if (projectsRequest is null || ProjectPageItem is null)
                {
                    return;
                }
                projectsRequest.IncrementPage();
                ProjectPageItem.Add(await bcProjectService.GetProjects(projectsRequest));
            }

            // projectPage is non-null only after a fresh unfiltered load, so the count comes from
            // that page. For example, TotalElements 42 is formatted into bc_total_projects once,
            // and later loads leave it untouched.
            if (!hasProjectsCount && projectPage is not null)
            {
                ProjectsCount = ProjectsCount = string.Format(Comun.Localization.TextResources.bc_total_projects, projectPage.PageInfo.TotalElements.ToString());
                hasProjectsCount = true;
            }
        }

        private void LoadMoreCommandHandler()
        {
            UpdateCurrentFilterResults(true);
        }
      
        /// <summary>
        /// UpdateCurrentFilterResults is async void, so it returns at its first await and
        /// IsRefreshing is cleared while the reload is still running.
        /// </summary>
        private void RefreshCommandHandler()
        {
            IsRefreshing = true;
            UpdateCurrentFilterResults();            
            IsRefreshing = false;
            
        }

        private void PlusIconTappedCommandHandler()
        {
            // RefreshCommand is handed to the root page's RegisterProcessFirstPage before the
            // observation category page is pushed.
            BCRootPage.RootPageInstance.RegisterProcessFirstPage(RefreshCommand);
            var observationCategoryPage = new BCObservationCategoryPage()
            {
                BindingContext = new BCObservationCategoryViewModel()
            };
            Navigation.PushAsync(observationCategoryPage);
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
