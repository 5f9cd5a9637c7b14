/*
 * View model for a home screen that loads several counts, a summary text, priority observation
 * summaries, popular observations and the first page of projects, and exposes each as a bindable
 * property. The constructor wires the commands and starts InitializePageAsync without awaiting it,
 * so values arrive later through property change notifications. InitializePageAsync starts the two
 * count loads at once, waits for the root page's global categories task, then starts the other
 * loads and awaits them all. RefreshCommandHandler reruns the same sequence and can first reload
 * the global categories. Project paging shares the projectsRequest field between LoadProjects and
 * LoadMoreProjectsAsync.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCHomeViewModel : BCBaseViewModel
    {
        /// <summary>
        /// Each LoadProjects call replaces this request. LoadMoreProjectsAsync compares its
        /// captured copy against this field to tell when a reload has happened in the meantime.
        /// </summary>
        private BCProjectsRequest projectsRequest;
        /// <summary>
        /// Stays null until LoadPriorityObservationsSummaries runs;
        /// LoadMorePriorityObservationsSummariesAsync pages through this same instance.
        /// </summary>
        private ObservationsRequest observationsRequest;
        private string summary;
        private ObservableCollection<BCProjectItem> projectList;
        private bool hasProjects;
        private string projectsCountText;
        private int projectCount;
        private int changemakerCount;
        private int observationsCount;
        private bool isRefreshing;
        private BCObservationPageItem observationSummaryPageItem;
        private bool hasPriorityObservationsSummaries;
        private ObservableCollection<ObservationItem> observationsList;
        private bool hasPopularObservations;
        /// <summary>
        /// When false, the next refresh skips reloading categories and sets it back to true.
        /// PlusIconTappedCommandHandler clears it so that one refresh skips the category reload.
        /// </summary>
        private bool manualRefresh;
        /// <summary>
        /// Raised only by a refresh whose ManualRefresh flag was true, after the global categories
        /// have been rebuilt.
        /// </summary>
        public event EventHandler RefreshPage;

        public ICommand PlusIconTappedCommand { get; }
        public ICommand LoadMoreProjectsCommand { get; }
        public ICommand ShowOnBoardingCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand OpenProjectsCommand { get; }
        public string Summary
        {
            get => this.summary;
            set => SetProperty(ref this.summary, value);
        }


        public ObservableCollection<BCProjectItem> ProjectList
        {
            get => this.projectList;
            set => SetProperty(ref this.projectList, value);
        }

        public bool HasProjects
        {
            get => this.hasProjects;
            set => SetProperty(ref this.hasProjects, value);
        }

        public string ProjectsCountText
        {
            get => this.projectsCountText;
            set => SetProperty(ref this.projectsCountText, value);
        }

        public int ProjectCount
        {
            get => this.projectCount;
            set => SetProperty(ref this.projectCount, value);
        }

        public int ChangemakerCount
        {
            get => this.changemakerCount;
            set => SetProperty(ref this.changemakerCount, value);
        }

        public int ObservationsCount
        {
            get => this.observationsCount;
            set => SetProperty(ref this.observationsCount, value);
        }

        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set => SetProperty(ref this.isRefreshing, value);
        }

        public BCObservationPageItem ObservationSummaryPageItem
        {
            get => this.observationSummaryPageItem;
            set => SetProperty(ref this.observationSummaryPageItem, value);
        }

        public bool HasPriorityObservationsSummaries
        {
            get => this.hasPriorityObservationsSummaries;
            set => SetProperty(ref this.hasPriorityObservationsSummaries, value);
        }

        public ObservableCollection<ObservationItem> ObservationsList
        {
            get => this.observationsList;
            set => SetProperty(ref this.observationsList, value);
        }

        public bool HasPopularObservations
        {
            get => this.hasPopularObservations;
            set => SetProperty(ref this.hasPopularObservations, value);
        }

        public bool ManualRefresh
        {
            get => this.manualRefresh;
            set => SetProperty(ref this.manualRefresh, value);
        }

        /// <summary>
        /// These field initializers run before the constructor body, so the services are resolved
        /// before InitializePageAsync is first started.
        /// </summary>
        private readonly IBCHomeService bcHomeService = DependencyService.Get<IBCHomeService>();
        private readonly IBCProjectService bcProjectService = DependencyService.Get<IBCProjectService>();
        private readonly IObservationServiceQL observationServiceQL = DependencyService.Get<IObservationServiceQL>();
        private readonly IObservationService observationService = DependencyService.Get<IObservationService>();
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        public BCHomeViewModel()
        {
            this.PlusIconTappedCommand = new Command(this.PlusIconTappedCommandHandler);
            this.LoadMoreProjectsCommand = new Command(this.LoadMoreProjectsCommandHandler);
            this.ShowOnBoardingCommand = new Command(this.ShowOnBoardingCommandHandler);
            this.RefreshCommand = new Command(this.RefreshCommandHandler);
            this.OpenProjectsCommand = new Command(this.OpenProjectsCommandHandler);
            // The returned task is not awaited, so the constructor returns while loading continues
            // in the background.
            InitializePageAsync();
        }

        public async Task InitializePageAsync()
        {
            // The count loads do not use the global categories, so they start before the wait
            // below.
            Task ProjectAndObservationCountTask = this.LoadProjectAndObservationCount();
            Task ChangemakerCountTask = this.LoadChangemakersCount();
            // If this task faults, the await throws here and none of the four loads below is
            // started.
            await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;
            Task task1 = LoadSummary();
            Task task2 = LoadPriorityObservationsSummaries();
            Task task3 = LoadPopularObservations();
            Task task4 = LoadProjects();
            // LoadChangemakersCount, LoadSummary and LoadPopularObservations catch their own
            // errors. Failures from the other three loads surface from this await to the caller.
            await Task.WhenAll(ProjectAndObservationCountTask, ChangemakerCountTask, task1, task2, task3, task4);
        }

        private async void PlusIconTappedCommandHandler()
        {
            this.ManualRefresh = false;
            // Hands RefreshCommand to the root page, and the flag cleared above makes the first
            // refresh after that skip the category reload.
            BCRootPage.RootPageInstance.RegisterProcessFirstPage(this.RefreshCommand);
            var nextPage = new BCObservationCategoryPage()
            {
                BindingContext = new BCObservationCategoryViewModel()
            };
            // The category page needs the global categories, so navigation waits for them to
            // finish loading.
            await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;
            await this.Navigation.PushAsync(nextPage);
        }

        private void LoadMoreProjectsCommandHandler()
        {
            // The task is not awaited; LoadMoreProjectsAsync logs its own exceptions.
            LoadMoreProjectsAsync();
        }

        private void ShowOnBoardingCommandHandler()
        {
            this.Navigation.PushAsync(new Pages.BCOnBoardingPage() { BindingContext = new BCOnBoardingViewModel() });
        }

        public void RefreshCommandHandler()
        {
            // The async lambda is invoked at once as an Action, so it behaves like async void and
            // the handler returns at its first await.
            new Action(async () =>
            {
                IsRefreshing = true;
                if (this.ManualRefresh)
                {
                    ServiceConfiguration config = new ServiceConfiguration() { RetryToast = true, RetryModal = false };
                    string bcCategoryStructureId = Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["categoryStructureId"].ToString();

                    // Replaces the root page's shared task, so InitializePageAsync below awaits
                    // this new load instead of the previous one.
                    BCRootPage.RootPageInstance.LoadGlobalCategoriesTask = observationServiceQL.GetCategories(new CategoryRequest(bcCategoryStructureId), config);
                    // Rebuilds the global category page item from the reloaded categories before
                    // the RefreshPage event fires.
                    BCGlobals.CategoryPageItem = new CategoryPageItem(await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask);

                    if (RefreshPage != null)
                        RefreshPage(this, EventArgs.Empty);
                }
                else
                {
                    // Resets the flag so that later refreshes do reload the categories.
                    this.ManualRefresh = true;
                }

                try
                {
                    // Exceptions from the page loads are logged here, and IsRefreshing is then
                    // cleared whether the loads succeeded or not.
                    await this.InitializePageAsync();
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
                IsRefreshing = false;
            })();
        }

        private async Task LoadProjectAndObservationCount()
        {
            BCStructureCountContent structureCounts = await this.bcHomeService.GetStructureCounts(new BCStructureCountRequest());
            // A null response sets both counts to 0 instead of throwing.
            this.ProjectCount = structureCounts?.ProjectCount ?? 0;
            this.ObservationsCount = structureCounts?.ObservationCount ?? 0;
            // The project count fills the placeholder in the resource string; for example, 12 is
            // inserted as "12".
            this.ProjectsCountText = String.Format(TextResources.bc_total_projects, this.ProjectCount);
        }

        private async Task LoadChangemakersCount()
        {
            BCChangemakersCount bcChangemakersCount = null;
            try
            {
                bcChangemakersCount = await observationService.GetChangemakersCount();
            }
            catch (Exception e) 
            {
            }
            // A failed or null response shows 0 changemakers.
            this.ChangemakerCount = bcChangemakersCount != null ? bcChangemakersCount.ChangemakersCount : 0;
        }

        private async Task LoadSummary()
        {
            try
            {
                BCSummary sumary = await this.observationService.GetSummary();
                // If the call throws, Summary keeps its previous value.
                Summary = sumary?.Text;
            }
            catch (Exception e)
            {
            }
        }

        private async Task LoadProjects()
        {
            // Assigning a new request here makes any in-flight LoadMoreProjectsAsync on the old
            // request discard its page.
            this.projectsRequest = new BCProjectsRequest();
            BCProjectPage projectPage = await this.bcProjectService.GetProjects(this.projectsRequest);
            // A null or empty first page leaves ProjectList as it was, so a refresh keeps the
            // earlier list. HasProjects is computed from whichever list is current.
            if (projectPage?.Content?.Any() == true)
            {
                BCProjectPageItem bcProjects = new BCProjectPageItem(projectPage);
                this.ProjectList = bcProjects?.BCProjectItems;
            }
            this.HasProjects = this.ProjectList != null && this.ProjectList.Any();
        }

        private async Task LoadMoreProjectsAsync()
        {
            BCProjectsRequest request = this.projectsRequest;
            if (request != null)
            {
                try
                {
                    // Load-more calls on the same request run one at a time. A second call waits
                    // here, then rechecks MoreLeft before fetching.
                    await request.Lock.WaitAsync();
                    if (request.MoreLeft)
                    {
                        // The page number advances before the fetch and is not rolled back if
                        // GetProjects throws.
                        request.IncrementPage();
                        BCProjectPage projectPage = await this.bcProjectService.GetProjects(request);
                        if (projectPage?.Content?.Any() == true)
                        {
                            // If LoadProjects replaced the request during the fetch, this page
                            // belongs to the old list and is dropped.
                            if (request != this.projectsRequest)
                                return;
                            foreach (BCBaseElement baseElement in projectPage.Content)
                            {
                                this.ProjectList.Add(new BCProjectItem(baseElement));
                            }
                        }
                        else if (projectPage?.Content != null && !projectPage.Content.Any())
                        {
                            request.MoreLeft = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
                finally
                {
                    // Runs on every path after the wait, including the early return, so the lock
                    // is always released.
                    request.Lock.Release();
                }
            }
        }

        public async Task LoadMorePriorityObservationsSummariesAsync()
        {
            // Nothing to page until the first priority summaries load has created the request.
            if (this.observationsRequest == null)
                return;
            this.observationsRequest.IncrementPage();
            ServiceConfiguration config = new ServiceConfiguration() { RetryToast = true, RetryModal = false };
            // Appends the next page to the existing item instead of replacing it, passing the
            // request's Count along with the results.
            this.ObservationSummaryPageItem.Add(await observationServiceQL.GetObservations(this.observationsRequest, config), this.observationsRequest.Count);
        }

        private async Task LoadPriorityObservationsSummaries()
        {
            // The request is filtered by the configured summary structure id and the configured
            // priority tag.
            this.observationsRequest = new ObservationsRequest(new string[] { Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString()},
                                                               new string[] { Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["tagPriority"].ToString() });
            ServiceConfiguration config = new ServiceConfiguration() { RetryToast = true, RetryModal = false };
            ObservationPageItem observationPage = await observationServiceQL.GetObservations(observationsRequest, config);
            // There is no try here, so a failed fetch propagates to InitializePageAsync and
            // HasPriorityObservationsSummaries is not updated.
            this.ObservationSummaryPageItem = new BCObservationPageItem(observationPage, this.observationsRequest.Count);
            this.HasPriorityObservationsSummaries = this.ObservationSummaryPageItem.ObservationItems.IsNotNullOrEmpty();
        }

        private async Task LoadPopularObservations()
        {
            try
            {
                // A new empty collection replaces the old one before the fetch, so a failure
                // leaves the list empty while HasPopularObservations keeps its old value.
                this.ObservationsList = new ObservableCollection<ObservationItem>();
                List<BCJasonBaseItem> popularObservationsJson = await this.observationService.GetPopularObservations();
                string observationStructureId = Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
                if (popularObservationsJson.IsNotNullOrEmpty())
                {
                    foreach (BCJasonBaseItem bCJasonBaseItem in popularObservationsJson)
                    {
                        // Only items whose structure id matches the configured observation
                        // structure are shown; others are skipped.
                        if (bCJasonBaseItem.StructureId.Equals(observationStructureId))
                        {
                            ObservationsList.Add(new ObservationItem(bCJasonBaseItem));
                        }
                    }
                }
                HasPopularObservations = this.ObservationsList.IsNotNullOrEmpty();
            }
            catch (Exception e)
            {
            }
        }

        private void OpenProjectsCommandHandler()
        {
            this.Navigation.PushAsync(new BCProjectsPage() { BindingContext = new BCProjectsViewModel() });
        }

        public void ProjectDetail(BCProjectItem projectItem)
        {
            // A null selection is ignored instead of opening an empty detail page.
            if (projectItem != null)
                this.Navigation.PushAsync(new BCProjectDetailPage() { BindingContext = new BCProjectDetailViewModel(projectItem) });
        }

        public async Task<string> GetTranslation(string contentId, string path)
        {
            // The locale is converted to underscore form; for example, "es-ES" becomes "es_ES".
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            var request = new BCTranslateRequest(contentId, locale, new[] { path });
            var basetranslations = await this.translateService.GetTranslationAsync(request);
            // Only one path is requested, so the first translated string is the result, or null
            // when nothing was translated.
            return new BCTranslationItem(basetranslations, locale)?.TranslatedList?.FirstOrDefault();

        }
    }
}
