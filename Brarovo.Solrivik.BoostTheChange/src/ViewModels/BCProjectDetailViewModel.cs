/*
 * Drives the project detail screen: it loads a project and fills bindable properties with its
 * data, the observations it links to and its participations grouped by status category.
 * InitializePageAsync is the central loader; the constructors start it, RefreshCommand reruns it,
 * and it starts the inspired-observation and participation loads without awaiting them. The
 * participation groups are built in a temporary collection from several concurrent requests,
 * sorted and then published. Later pages come one at a time through LoadMoreParticipationsCommand,
 * which a semaphore serialises because each request's offset is the group's current item count.
 * DataLoaded tells the page when data is in, waiting briefly if nobody has subscribed yet.
 */
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCProjectDetailViewModel : BCBaseViewModel
    {
        /// <summary>
        /// Services are resolved from the Xamarin.Forms DependencyService once per view model
        /// instance, when the field initializers run.
        /// </summary>
        private readonly IBCProjectService projectService = DependencyService.Get<IBCProjectService>();
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        private readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();
        private readonly IBCParticipationService participationService = DependencyService.Get<IBCParticipationService>();
        private readonly IBCParticipationQLService participationQLService = DependencyService.Get<IBCParticipationQLService>();

        /// <summary>
        /// Identifies the project to fetch; set only by the constructors that take a project item
        /// or a content id, and reused by every refresh.
        /// </summary>
        private readonly BCProjectRequest bcProjectRequest;
        private InspiredObservationsRequest inspiredObservationsRequest;

        BCProjectItem projectItem;
        Service.Model.ParticipationCategoryPage participationCategoryPage;
        bool participationsVisible;
        bool firstOptionOpened;
        bool secondOptionOpened;
        bool isRefreshing;
        bool isTranslated;
        BCObservationPageItem inspiredObservations;
        bool showScrollToTopArrow;
        ObservableCollection<BCParticipationPageItem> participationGroups = new ObservableCollection<BCParticipationPageItem>();
        /// <summary>
        /// Starts as an empty item, the same one InitializePageAsync falls back to when neither the
        /// notification data nor the project carries a notification.
        /// </summary>
        NotificationItem notification = new NotificationItem(string.Empty, string.Empty, false);
        /// <summary>
        /// Lets one load-more request run at a time.
        /// </summary>
        private SemaphoreSlim loadMoreParticipationsSemaphore = new SemaphoreSlim(1, 1);

        public BCProjectItem ProjectItem { get => projectItem; set => SetProperty(ref projectItem, value); }
        public Service.Model.ParticipationCategoryPage ParticipationCategoryPage { get => participationCategoryPage; set => SetProperty(ref participationCategoryPage, value); }
        public ObservableCollection<BCParticipationPageItem> ParticipationGroups { get => participationGroups; set => SetProperty(ref participationGroups, value); }
        public bool ParticipationsVisible { get => participationsVisible; set => SetProperty(ref participationsVisible, value); }
        public bool FirstOptionOpened { get => firstOptionOpened; set => SetProperty(ref firstOptionOpened, value); }
        public bool SecondOptionOpened { get => secondOptionOpened; set => SetProperty(ref secondOptionOpened, value); }
        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }
        public bool IsTranslated { get => isTranslated; set => SetProperty(ref isTranslated, value); }
        public NotificationItem Notification { get => notification; set => SetProperty(ref notification, value); }
        public BCObservationPageItem InspiredObservations { get => inspiredObservations; set => SetProperty(ref inspiredObservations, value); }
        public bool ShowScrollToTopArrow { get => showScrollToTopArrow; set => SetProperty(ref showScrollToTopArrow, value); }

        public event EventHandler DataLoaded;

        public ICommand OpenFirstProjectDetailCommand { get; }
        public ICommand OpenSecondProjectDetailCommand { get; }
        public ICommand OpenParticipationDetailViewCommand { get; }
        public ICommand OpenParticipationDetailPageCommand { get; }
        public ICommand LoadMoreParticipationsCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand LinkTappedCommand { get; }

        #region Constructors

        /// <summary>
        /// Only creates the commands; the other constructors chain to it so the commands exist
        /// before loading starts.
        /// </summary>
        public BCProjectDetailViewModel()
        {
            OpenFirstProjectDetailCommand = new Command(OpenFirstProjectDetailCommandHandler);
            OpenSecondProjectDetailCommand = new Command(OpenSecondProjectDetailCommandHandler);
            OpenParticipationDetailViewCommand = new Command<BCParticipationPageItem>(OpenParticipationDetailCommandHandler);
            OpenParticipationDetailPageCommand = new Command<BCParticipationItem>(OpenParticipationDetailPageCommandHandler);
            LoadMoreParticipationsCommand = new Command<BCParticipationPageItem>(LoadMoreParticipationsCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            LinkTappedCommand = new Command(LinkTappedCommandHandler);
        }

        /// <summary>
        /// ProjectItem is set before loading, so InitializePageAsync reloads this same instance in
        /// place rather than creating a new one.
        /// </summary>
        public BCProjectDetailViewModel(BCProjectItem projectItem) : this()
        {
            ProjectItem = projectItem;

            bcProjectRequest = new BCProjectRequest(projectItem.ContentId);

            InitializePageAsync();
        }

        /// <summary>
        /// ProjectItem stays null here, so InitializePageAsync builds it from the fetched project;
        /// any notification data is passed on to pick the notification shown.
        /// </summary>
        public BCProjectDetailViewModel(string contentId, Comun.Model.NotificationData notificationData = null) : this()
        {
            bcProjectRequest = new BCProjectRequest(contentId);

            InitializePageAsync(notificationData);
        }

        #endregion

        #region Override methods

        /// <summary>
        /// IsRefreshing is set for the duration of InitializePageAsync, which returns after the
        /// project fetch and the synchronous steps, before the participation and observation loads
        /// it started have finished.
        /// </summary>
        async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializePageAsync();
            IsRefreshing = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Fetches the project, then creates or updates ProjectItem, starts the observation and
        /// participation loads, prefixes the status label, chooses the notification, raises
        /// DataLoaded and records an analytics page view, in that order.
        /// </summary>
        public async Task InitializePageAsync(Comun.Model.NotificationData notificationData = null)
        {
            try
            {
                var project = await projectService.GetProject(bcProjectRequest, false);

                // On the first load ProjectItem is created; on refreshes, and when a project item
                // was passed to the constructor, the existing instance is reloaded so anything
                // already bound to it stays valid.
                if (ProjectItem == null)
                {
                    ProjectItem = new BCProjectItem(project);
                }
                else
                {
                    ProjectItem.ReloadBCBaseProject(project);
                }

                // Neither load is awaited, so the steps below can run and DataLoaded can fire
                // before the participation groups and observations are filled.
                LoadInspiredObservations();
                LoadParticipations(project);

                // Adds the status label only if it is not already present, so repeated refreshes
                // do not stack it; a status of "Pilot" becomes "label: Pilot" once. A null Status
                // makes the comparison null rather than false, and it is left alone.
                if (ProjectItem?.Status?.Contains(TextResources.tda_advertisement_status) == false)
                {
                    ProjectItem.Status = $"{TextResources.tda_advertisement_status}: {ProjectItem.Status}";
                }

                // Precedence: explicit notification data first, then the project's own
                // notification, else an empty item.
                if (notificationData != null)
                {
                    Notification = new NotificationItem(notificationData.Type, null);
                }
                else if (ProjectItem?.Notification != null)
                {
                    Notification = ProjectItem.Notification;
                }
                else
                {
                    Notification = new NotificationItem(string.Empty, string.Empty, false);
                }

                // With a subscriber the event fires at once. Otherwise it polls every 100 ms up to
                // 20 times, about two seconds, because during construction the page cannot have
                // subscribed yet. The first subscriber found is raised on the main thread and
                // polling stops; if none appears the event is dropped.
                if (DataLoaded != null)
                {
                    DataLoaded.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    _ = Task.Run(async () => // 2 seconds waited
                    {
                        for (int i = 0; i < 20; i++)
                        {
                            await Task.Delay(100);
                            if (DataLoaded != null)
                            {
                                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                                {
                                    DataLoaded?.Invoke(this, EventArgs.Empty);
                                });
                                break;
                            }
                        }
                    });
                }

                // The page view is recorded only for a project with a non-empty content id, keyed
                // by that id.
                if (ProjectItem.ContentId.IsNotNullOrEmpty())
                {
                    PageTrackFactory.SetAnalyticsPageView($"/btc/{ProjectItem.ContentId}/project/detail", "Boost the change: Project detail");
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Clears InspiredObservations first, so the previous set disappears during a reload or
        /// when the project no longer links any observations.
        /// </summary>
        async Task LoadInspiredObservations()
        {
            InspiredObservations = null;

            // Requests observations only when the project lists uuids; otherwise the property
            // stays null.
            if (ProjectItem.InspiredObservationUuids.Any())
            {
                inspiredObservationsRequest = new InspiredObservationsRequest(ProjectItem.InspiredObservationUuids);
                var inspiredObservations = await observationService.GetInspiredObservations(inspiredObservationsRequest);
                // The request is kept in a field, and the result is wrapped in a page item
                // together with the value 10.
                InspiredObservations = new BCObservationPageItem(inspiredObservations, 10);
            }

            // Raises DataLoaded again using the same wait-for-subscriber logic as
            // InitializePageAsync, so a subscriber can receive the event twice in one load.
            if (DataLoaded != null)
            {
                DataLoaded.Invoke(this, EventArgs.Empty);
            }
            else
            {
                _ = Task.Run(async () => // 2 seconds waited
                {
                    for (int i = 0; i < 20; i++)
                    {
                        await Task.Delay(100);
                        if (DataLoaded != null)
                        {
                            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                            {
                                DataLoaded?.Invoke(this, EventArgs.Empty);
                            });
                            break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Categories are fetched before any group, because the group status titles look up
        /// category names in ParticipationCategoryPage. Groups are built in a local collection and
        /// only assigned to ParticipationGroups once complete.
        /// </summary>
        async Task LoadParticipations(Service.Model.BCBaseElement project)
        {
            // Get Categories
            var category = await participationQLService.GetParticipationCategories(new Comun.Services.ServiceConfiguration { RetryModal = false });
            ParticipationCategoryPage = category;

            // Get ParticipationStatus
            var projectStatusPilotCategoryId = ConfigurationFacade.Configuration.BoostTheChange["projectStatusPilotCategoryId"].ToString();
            var projectStatusImplementationCategoryId = ConfigurationFacade.Configuration.BoostTheChange["projectStatusImplementationCategoryId"].ToString();
            var projectStatusOnHoldCategoryId = ConfigurationFacade.Configuration.BoostTheChange["projectStatusOnHoldCategoryId"].ToString();
            var projectStatusFinishedCategoryId = ConfigurationFacade.Configuration.BoostTheChange["projectStatusFinishedCategoryId"].ToString();
            var projectStatusCancelledCategoryId = ConfigurationFacade.Configuration.BoostTheChange["projectStatusCancelledCategoryId"].ToString();

            var categories = new List<string> { projectStatusPilotCategoryId, projectStatusImplementationCategoryId, projectStatusOnHoldCategoryId, projectStatusFinishedCategoryId, projectStatusCancelledCategoryId };

            ObservableCollection<BCParticipationPageItem> tmpParticipationGroup = new ObservableCollection<BCParticipationPageItem>();

            // Get participations
            var projectCategoryId = project.Categories.FirstOrDefault(x => categories.Any(y => y == x.CategoryId));
            // Loads are cumulative: a pilot project loads only the pilot group, an implementation
            // project loads pilot and implementation, on hold adds on hold, finished adds
            // finished, and cancelled loads all five. Each request runs concurrently and is merged
            // after all finish.
            if (projectCategoryId.CategoryId == projectStatusPilotCategoryId)
            {
                var pilot = await LoadParticipationGroup(project.ContentId, projectStatusPilotCategoryId, tmpParticipationGroup);
                AddOrMergeGroup(tmpParticipationGroup, pilot);
            }
            else if (projectCategoryId.CategoryId == projectStatusImplementationCategoryId)
            {
                Task<BCParticipationPageItem> pilotTask = LoadParticipationGroup(project.ContentId, projectStatusPilotCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> implementationTask = LoadParticipationGroup(project.ContentId, projectStatusImplementationCategoryId, tmpParticipationGroup);

                await Task.WhenAll(pilotTask, implementationTask);

                AddOrMergeGroup(tmpParticipationGroup, pilotTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, implementationTask.Result);
            }
            else if (projectCategoryId.CategoryId == projectStatusOnHoldCategoryId)
            {
                Task<BCParticipationPageItem> implementationTask = LoadParticipationGroup(project.ContentId, projectStatusPilotCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> pilotTask = LoadParticipationGroup(project.ContentId, projectStatusImplementationCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> onHoldTask = LoadParticipationGroup(project.ContentId, projectStatusOnHoldCategoryId, tmpParticipationGroup);

                await Task.WhenAll(implementationTask, pilotTask, onHoldTask);

                AddOrMergeGroup(tmpParticipationGroup, implementationTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, pilotTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, onHoldTask.Result);
            }
            else if (projectCategoryId.CategoryId == projectStatusFinishedCategoryId)
            {
                Task<BCParticipationPageItem> onHoldTask = LoadParticipationGroup(project.ContentId, projectStatusPilotCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> pilotTask = LoadParticipationGroup(project.ContentId, projectStatusImplementationCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> implementationTask = LoadParticipationGroup(project.ContentId, projectStatusOnHoldCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> finishedTask = LoadParticipationGroup(project.ContentId, projectStatusFinishedCategoryId, tmpParticipationGroup);

                await Task.WhenAll(onHoldTask, pilotTask, implementationTask, finishedTask);

                AddOrMergeGroup(tmpParticipationGroup, onHoldTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, pilotTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, implementationTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, finishedTask.Result);
            }
            else if (projectCategoryId.CategoryId == projectStatusCancelledCategoryId)
            {
                Task<BCParticipationPageItem> finishedTask = LoadParticipationGroup(project.ContentId, projectStatusPilotCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> implementationTask = LoadParticipationGroup(project.ContentId, projectStatusImplementationCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> pilotTask = LoadParticipationGroup(project.ContentId, projectStatusOnHoldCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> onHoldTask = LoadParticipationGroup(project.ContentId, projectStatusFinishedCategoryId, tmpParticipationGroup);
                Task<BCParticipationPageItem> cancelledTask = LoadParticipationGroup(project.ContentId, projectStatusCancelledCategoryId, tmpParticipationGroup);

                await Task.WhenAll(finishedTask, implementationTask, pilotTask, onHoldTask, cancelledTask);

                AddOrMergeGroup(tmpParticipationGroup, finishedTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, implementationTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, pilotTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, onHoldTask.Result);
                AddOrMergeGroup(tmpParticipationGroup, cancelledTask.Result);
            }

            // Groups are ordered by the string value of CategoryId, not by the order in which the
            // statuses were loaded.
            List<BCParticipationPageItem> tmpTotalParticipation = tmpParticipationGroup.OrderBy(x => x.CategoryId).ToList();

            // The same collection instance is cleared and refilled in sorted order, then assigned
            // as the bound collection.
            tmpParticipationGroup.Clear();

            foreach (var item in tmpTotalParticipation)
            {
                tmpParticipationGroup.Add(item);
            }

            ParticipationGroups = tmpParticipationGroup;

            // The participation section shows only when at least one group came back non-empty.
            ParticipationsVisible = ParticipationGroups.Any();

            // Initial loads fetch five items per group, so fewer than five means the group is
            // complete; a group with three items gets HasMoreItems false, while one with exactly
            // five keeps its flag and is settled by the next load-more request.
            foreach (var participationGroup in ParticipationGroups)
            {
                if (participationGroup.ParticipationItems.Count() < 5)
                {
                    participationGroup.HasMoreItems = false;
                }
            }
        }

        /// <summary>
        /// Requests the next five items, using the number already shown as the offset, and merges
        /// them into the group in ParticipationGroups with the same CategoryId.
        /// </summary>
        async Task LoadMoreParticipations(BCParticipationPageItem participationPage)
        {
            try
            {
                var participationProject = await participationService.GetParticipations(ProjectItem.ContentId, participationPage.CategoryId, 5, participationPage.ParticipationItems.Count());

                // An empty or null response means the server has nothing more, so the group stops
                // offering more items.
                if (participationProject?.ParticipationItems?.Any() == true)
                {
                    BCParticipationPageItem tmpParticipationPage = new BCParticipationPageItem
                    {
                        CategoryId = participationPage.CategoryId,
                        StatusTitle = $"{TextResources.tda_advertisement_status.ToUpper()}: {ParticipationCategoryPage?.Items?.FirstOrDefault(x => x.ContentId == participationPage.CategoryId)?.Name?.ToUpper()}",
                        StatusTag = participationProject.ParticipationStatus,
                        StatusIsParticipate = participationProject.ParticipationStatus.Equals(BCParticipationItem.ParticipationStatus.PARTICIPATES.ToString()),
                        StatusIsOngoing = participationProject.ParticipationStatus.Equals(BCParticipationItem.ParticipationStatus.ONGOING.ToString()),
                        ParticipationItems = new ObservableCollection<BCParticipationItem>(participationProject.ParticipationItems.Select(x => new BCParticipationItem(x, ProjectItem))),
                    };

                    // When the page passed in is the group held in ParticipationGroups, the merge
                    // has already grown its count. With a total of 12, loads at offsets 5 and 10
                    // bring the count to 10 and then 12, which matches the total and stops paging.
                    AddOrMergeGroup(ParticipationGroups, tmpParticipationPage);

                    if (participationPage.ParticipationItems.Count() == participationProject.TotalParticipations)
                    {
                        participationPage.HasMoreItems = false;
                    }
                }
                else
                {
                    participationPage.HasMoreItems = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fetches one page of participations for a status category and returns it as a group, or
        /// null when ProjectItem is null, nothing comes back or the request throws. Items are
        /// wrapped with the current ProjectItem.
        /// </summary>
        async Task<BCParticipationPageItem> LoadParticipationGroup(string projectId, string projectStatusId, ObservableCollection<BCParticipationPageItem> participationGroups, int count = 5, int offset = 0)
        {
            try
            {
                var participationProject = await participationService.GetParticipations(projectId, projectStatusId, count, offset);

                if (ProjectItem != null && participationProject?.ParticipationItems?.Any() == true)
                {
                    // The title combines the upper-cased status label with the upper-cased name of
                    // the category whose ContentId equals this status id; if categories are not
                    // loaded, the name part is empty.
                    BCParticipationPageItem tmpParticipationPage = new BCParticipationPageItem
                    {
                        CategoryId = projectStatusId,
                        StatusTitle = $"{TextResources.tda_advertisement_status.ToUpper()}: {ParticipationCategoryPage?.Items?.FirstOrDefault(x => x.ContentId == projectStatusId)?.Name?.ToUpper()}",
                        StatusTag = participationProject.ParticipationStatus,
                        StatusIsParticipate = participationProject.ParticipationStatus.Equals(BCParticipationItem.ParticipationStatus.PARTICIPATES.ToString()),
                        StatusIsOngoing = participationProject.ParticipationStatus.Equals(BCParticipationItem.ParticipationStatus.ONGOING.ToString()),
                        ParticipationItems = new ObservableCollection<BCParticipationItem>(participationProject.ParticipationItems.Select(x => new BCParticipationItem(x, ProjectItem))),
                    };

                    // Keeps the expanded state of an existing group with this category. From
                    // LoadParticipations the collection is still empty while the requests run, so
                    // initially loaded groups start collapsed.
                    if (participationGroups.Any(x => x.CategoryId == projectStatusId))
                    {
                        var existingGroup = participationGroups.First(x => x.CategoryId == projectStatusId);
                        tmpParticipationPage.IsExpanded = existingGroup.IsExpanded;
                    }
                    else
                    {
                        tmpParticipationPage.IsExpanded = false;
                    }
                    return tmpParticipationPage;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        /// <summary>
        /// Merges a group into the collection by CategoryId: items are appended to a matching
        /// group, otherwise the group is added. A null result is ignored.
        /// </summary>
        void AddOrMergeGroup(ObservableCollection<BCParticipationPageItem> participationGroups, BCParticipationPageItem participationResult)
        {
            if (participationResult != null)
            {
                if (participationGroups.Any(x => x.CategoryId == participationResult.CategoryId))
                {
                    var existingGroup = participationGroups.FirstOrDefault(x => x.CategoryId == participationResult.CategoryId);
                    foreach (var item in participationResult.ParticipationItems)
                    {
                        existingGroup.ParticipationItems.Add(item);
                    }

                    // Only the final item of a group may carry IsLastItem, so all flags are
                    // cleared before the new last item is marked. Callers pass only groups with at
                    // least one item, which Last needs.
                    existingGroup.ParticipationItems.ForEach(x => x.IsLastItem = false);
                    existingGroup.ParticipationItems.Last().IsLastItem = true;
                }
                else
                {
                    participationResult.ParticipationItems.Last().IsLastItem = true;
                    participationGroups.Add(participationResult);
                }
            }
        }

        #endregion

        #region Command handlers

        /// <summary>
        /// Toggles the first expandable section of the project detail.
        /// </summary>
        void OpenFirstProjectDetailCommandHandler()
        {
            FirstOptionOpened = !FirstOptionOpened;
        }

        /// <summary>
        /// Toggles the second expandable section.
        /// </summary>
        void OpenSecondProjectDetailCommandHandler()
        {
            SecondOptionOpened = !SecondOptionOpened;
        }


        /// <summary>
        /// Expands or collapses one participation group.
        /// </summary>
        void OpenParticipationDetailCommandHandler(BCParticipationPageItem page)
        {
            page.IsExpanded = !page.IsExpanded;
        }

        void OpenParticipationDetailPageCommandHandler(BCParticipationItem participationItem)
        {
            // The detail page receives RefreshCommandHandler so it can reload this project. Its
            // view model gets the item, the first group whose items contain it (compared with ==),
            // and the current project.
            Navigation.PushAsync(new BCParticipationDetailPage(RefreshCommandHandler)
            {
                BindingContext = new BCParticipationDetailViewModel(participationItem, 
                    ParticipationGroups.FirstOrDefault(x => 
                        x.ParticipationItems.Any(y => y == participationItem)), ProjectItem)
            });
        }

        /// <summary>
        /// The semaphore makes taps queue, so two requests cannot read the same item count and
        /// fetch the same offset twice; the early return for a finished group still releases it
        /// through finally.
        /// </summary>
        async void LoadMoreParticipationsCommandHandler(BCParticipationPageItem page)
        {
            try
            {
                await loadMoreParticipationsSemaphore.WaitAsync();

                if (!page.HasMoreItems)
                {
                    return;
                }

                IsBusy = true;
                await LoadMoreParticipations(page);
                // Setting the collection to null and back after 100 ms raises two change
                // notifications, so the bound view rebuilds the list with the merged items.
                var tmp = ParticipationGroups;
                ParticipationGroups = null;
                await Task.Delay(100);
                ParticipationGroups = tmp;
                IsBusy = false;
            }
            catch (Exception ex)
            {

            }
            finally
            {
                loadMoreParticipationsSemaphore.Release();
            }
        }

        /// <summary>
        /// Starts a refresh without waiting for it, which lets the method be passed on as a plain
        /// callback.
        /// </summary>
        public void RefreshCommandHandler()
        {
            _ = RefreshAsync().ConfigureAwait(false);
        }

        void LinkTappedCommandHandler()
        {
            try
            {
                ProjectItem.Link = ProjectItem.Link.Replace("https", "msteams");
                PlatformService.SendToApp(ProjectItem.Link);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion

        #region Get translations

        /// <summary>
        /// Turns the app locale into underscore form, for example "es-ES" into "es_ES", requests a
        /// translation of one path of the given content and returns the first translated string, or
        /// null when the list is null or empty.
        /// </summary>
        public async Task<string> GetTranslation(string contentId, string path)
        {
            var locale = LocalizeService.GetLocale().Replace('-', '_');
            var translationRequest = new BCTranslateRequest(contentId, locale, new[] { path });

            var translatedProject = new BCTranslationItem(await translateService.GetTranslationAsync(translationRequest), locale);
            return translatedProject?.TranslatedList?.FirstOrDefault();
        }

        /// <summary>
        /// Same locale conversion, but for the current project and several paths at once; the full
        /// translation item is returned, and multiplePaths is passed on to it.
        /// </summary>
        public async Task<BCTranslationItem> GetMultipleTranslations(List<string> paths, bool multiplePaths = false)
        {
            var appLanguage = LocalizeService.GetLocale().Replace('-', '_');
            var translationRequest = new BCTranslateRequest(ProjectItem.ContentId, appLanguage, paths.ToArray());
            return new BCTranslationItem(await translateService.GetTranslationAsync(translationRequest), appLanguage, multiplePaths);
        }

        #endregion

    }
}
