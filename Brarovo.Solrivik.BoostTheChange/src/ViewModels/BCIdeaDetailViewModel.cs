/*
 * Backs a screen listing the ideas attached to one observation, opened either with an observation
 * object or with a tag from a notification. Construction wires the commands and starts
 * InitializePage, which loads the observation, the goals and the first page of ideas concurrently.
 * LoadIdeas waits for the goals before building IdeaPageItem, then raises DataLoaded, or polls
 * briefly for a subscriber. The edit, delete and add handlers reuse the loaded observation, and
 * goals for edit and add. Deleting reloads the idea list and lowers the observation's idea count.
 * The ideas request and goal list are kept in fields so paging and editing can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCIdeaDetailViewModel : BCBaseViewModel
    {
        private readonly IObservationServiceQL observationServiceQL = DependencyService.Get<IObservationServiceQL>();
        private readonly IBCIdeaService bcIdeaService = DependencyService.Get<IBCIdeaService>();
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        /// <summary>
        /// Kept after the first load so LoadMoreIdeas can advance its page, and so LoadGoals can
        /// tell whether LoadIdeas has started.
        /// </summary>
        private BCIdeasRequest ideasRequest;
        /// <summary>
        /// Shared by LoadGoals, LoadIdeas, LoadMoreIdeas and the edit handler; null until the goals
        /// request completes.
        /// </summary>
        private ObservableCollection<GoalItem> allGoals;
        private BCIdeaPage bcIdeaPage;
        /// <summary>
        /// Set only by the tag constructor; it switches InitializePage, LoadIdeas and the add and
        /// edit handlers to notification behaviour.
        /// </summary>
        private bool fromNotification;
        /// <summary>
        /// The notification tag with the configured "siteId." prefix removed.
        /// </summary>
        private string uuidNotification;
        #region Public Properties

        public ObservationItem MainObservation
        {
            get => mainObservation; set => SetProperty(ref mainObservation, value);
        }
        public ObservationSummaryItem ObservationSummary
        {
            get => observationSummary; set => SetProperty(ref observationSummary, value);
        }
        public CategoryItem SelectedCategory
        {
            get => selectedCategory; set => SetProperty(ref selectedCategory, value);
        }
        public IdeaPageItem IdeaPageItem
        {
            get => ideaPageItem; set => SetProperty(ref ideaPageItem, value);
        }
        public bool IsRefreshing
        {
            get => isRefreshing; set => SetProperty(ref isRefreshing, value);
        }

        #endregion

        #region MemberVariables
        
        ObservationItem mainObservation;
        ObservationSummaryItem observationSummary;
        CategoryItem selectedCategory;
        IdeaPageItem ideaPageItem;
        bool isRefreshing;
        #endregion

        #region Commands
        public ICommand AddIdeaCommand { get; }
        public ICommand ShowPickerCommand { get; }

        public ICommand ShowDeleteIdeaPopupCommand { get; }
        public ICommand EditIdeaCommand { get; }

        public ICommand RefreshCommand { get; }
        #endregion

        #region Events
        public event EventHandler DataLoaded;

        #endregion

        #region Constructors
        /// <summary>
        /// If observation is null, nothing runs here: the commands stay null and no data is loaded.
        /// </summary>
        public BCIdeaDetailViewModel(ObservationBaseItem observation)
        {
            if (observation != null)
            {
                // Any non-ObservationItem is cast to ObservationSummaryItem, so other
                // ObservationBaseItem subtypes would throw here.
                if (observation is ObservationItem)
                {
                    MainObservation = (ObservationItem)observation;
                    SelectedCategory = MainObservation.SelectedCategory;
                }
                else 
                {
                    ObservationSummary = (ObservationSummaryItem)observation;
                    SelectedCategory = ObservationSummary.SelectedCategory;
                }
                
                AddIdeaCommand = new Command(AddIdeaCommandHandler);
                ShowPickerCommand = new Command<IdeaItem>(ShowPickerCommandHandler);
                ShowDeleteIdeaPopupCommand = new Command<RootPickerItem>(ShowDeleteIdeaPopupHandler);
                EditIdeaCommand = new Command<RootPickerItem>(EditIdeaCommandHandler);
                RefreshCommand = new Command(RefreshCommandHandler);

                // Runs after the observation fields are set, because InitializePage reads the uuid
                // from them.
                this.InitializePage();

                if (observation.UuidNoSite.IsNotNullOrEmpty())
                {
                    PageTrackFactory.SetAnalyticsPageView("/btc/" + observation.UuidNoSite + "/idea/detail", "BoostTheChange: Ideas Detail");
                }

            }
        }
        public BCIdeaDetailViewModel(string uuidTag)
        {
            AddIdeaCommand = new Command(AddIdeaCommandHandler);
            ShowPickerCommand = new Command<IdeaItem>(ShowPickerCommandHandler);
            ShowDeleteIdeaPopupCommand = new Command<RootPickerItem>(ShowDeleteIdeaPopupHandler);
            EditIdeaCommand = new Command<RootPickerItem>(EditIdeaCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            this.fromNotification = true;
            // Strips the site prefix: with siteId "s1", tag "s1.abc" becomes "abc". Replace
            // removes every occurrence, not only a leading one.
            this.uuidNotification = uuidTag.Replace(ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString() + ".", "");
            // The full tag is passed here, while refresh passes the stripped value; LoadIdeas
            // re-adds the prefix either way.
            this.InitializePage(uuidTag);
        }
        #endregion
        private async void InitializePage(string uuidTag = null)
        {
            if (fromNotification)
            {
                // Waits for the root page's category load first, because a notification can open
                // this screen before the categories exist.
                await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;
            }

            string uuid = fromNotification ? uuidTag : MainObservation != null ? MainObservation.Uuid : ObservationSummary.Uuid;

            if (!fromNotification)
            {
                // Not awaited, so it runs alongside the idea load. Here an observation is already
                // set, so it only refreshes that observation's idea count.
                _ = LoadObservation(uuid);
            }

            // LoadGoals is called first, so the goals request runs during the ideas request;
            // LoadIdeas awaits that task before building the page.
            LoadIdeas(uuid, LoadGoals());
        }

        /// <summary>
        /// InitializePage is async void and returns here at its first await, so IsRefreshing is
        /// true only while the reload starts, not until it completes.
        /// </summary>
        private void RefreshCommandHandler()
        {
            IsRefreshing = true;
            InitializePage(fromNotification ? uuidNotification : null);
            IsRefreshing = false;
        }
        public void SetAnalytics(IdeaItem item)
        {
            if (item != null)
            {
                string contentId = item.ContentId;

                if (item.UuidNoSite.IsNotNullOrEmpty() && contentId.IsNotNullOrEmpty())
                {
                    PageTrackFactory.SetAnalyticsPageView("/btc/" + item.UuidNoSite + "/idea/detail/" + contentId, "BoostTheChange: Idea Detail");
                }
            }
        }
        async Task LoadGoals()
        {
            BCGoalsRequest goalRequest = new BCGoalsRequest();

            GoalsItem goals = new GoalsItem(await bcIdeaService.GetGoalsAsync(goalRequest, false));

            allGoals = goals?.Goals;

            // The goals can arrive before LoadIdeas has built its request (LoadGoals is started
            // first, as LoadIdeas' argument); LoadIdeas builds the page itself once both are done.
            if (allGoals != null && ideasRequest != null)
            {
                IdeaPageItem = new IdeaPageItem(bcIdeaPage, ideasRequest.Count, allGoals);
            }
        }

        /// <summary>
        /// async void: callers cannot await it, and it replaces ideasRequest, bcIdeaPage and
        /// IdeaPageItem each time it runs.
        /// </summary>
        private async void LoadIdeas(string uuid, Task goalsTask = null)
        {
            string siteId = ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString();
            // Adds the site prefix unless the uuid already contains the site id anywhere: "abc"
            // with siteId "s1" becomes "s1.abc".
            if (!uuid.Contains(siteId))
            {
                uuid = $"{siteId}.{uuid}";
            }

            // A new request starts paging from its initial state; LoadMoreIdeas later advances
            // this same instance.
            ideasRequest = new BCIdeasRequest(new List<string>() { uuid });
            bcIdeaPage = await bcIdeaService.GetIdeasAsync(ideasRequest, false);

            if (goalsTask != null)
            {
                // Ensures allGoals is filled before the page item is built; without a task,
                // allGoals keeps whatever an earlier load left.
                await goalsTask;
            }
            IdeaPageItem = new IdeaPageItem(bcIdeaPage, ideasRequest.Count, allGoals);
            // With no ideas the page is popped, but the method keeps going and still raises
            // DataLoaded and sends analytics.
            if (IdeaPageItem.IdeaItems.Count == 0)
            {
                _ = await Navigation.PopAsync(false);

            }

            if (fromNotification)
            {
                // A notification gives no observation, so the category comes from the first idea.
                // Only if that is missing is the observation fetched to get one.
                CategoryItem categoryItemToAssign = IdeaPageItem?.IdeaItems?.FirstOrDefault()?.SelectedCategory;
                if (categoryItemToAssign == null)
                {
                    await LoadObservation(uuid); 
                }
                else 
                {
                    SelectedCategory = IdeaPageItem?.IdeaItems?.FirstOrDefault()?.SelectedCategory;
                }

                // Removes the "siteId." prefix again so the analytics path uses the bare uuid.
                string uuidNoSite = uuid.Replace($"{ConfigurationFacade.Configuration.BoostTheChange["siteId"]}.", "");
                if (uuidNoSite.IsNotNullOrEmpty())
                {
                    PageTrackFactory.SetAnalyticsPageView("/btc/" + uuidNoSite + "/idea/detail", "BoostTheChange: Ideas Detail");
                }
            }

            // If the view has not subscribed yet, a background poll waits for it instead of
            // dropping the event.
            if (DataLoaded != null)
            {
                this.DataLoaded(this, EventArgs.Empty);
            }
            else
            {
                _ = Task.Run(this.DelaySetDataLoaded);
            }
            this.SetAnalytics(IdeaPageItem.IdeaItems.FirstOrDefault());
        }

        /// <summary>
        /// Needs a prior LoadIdeas call, since it advances ideasRequest and appends the next page
        /// to the existing IdeaPageItem.
        /// </summary>
        public async void LoadMoreIdeas()
        {
            ideasRequest.IncrementPage();
            this.IdeaPageItem.Add(await bcIdeaService.GetIdeasAsync(ideasRequest, false), ideasRequest.Count, this.allGoals);
        }

        /// <summary>
        /// Queries observations of either configured structure type tagged with both the main tag
        /// and this uuid, then uses only the first result.
        /// </summary>
        private async Task LoadObservation(string uuid)
        {
            var serviceConfiguration = new ServiceConfiguration() { RetryToast = true, RetryModal = false };
            string observationStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
            string observationSummaryStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString();
            string tagmain = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();
            string siteId = ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString();
            // Same prefixing rule as in LoadIdeas, so callers may pass the uuid with or without
            // the site prefix.
            if (!uuid.Contains(siteId))
            {
                uuid = $"{siteId}.{uuid}";
            }

            var request = new BoostTheChange.Service.Request.ObservationsRequest(
                    new[] { observationStructureId, observationSummaryStructureId },
                    new[] { tagmain, uuid },
                    new string[0],
                    null);
            var observations = new BCObservationPageItem(
                await this.observationServiceQL.GetObservations(request, serviceConfiguration),
                request.Count);

            if (observations?.ObservationItems.Count > 0)
            {
                ObservationBaseItem observation = observations?.ObservationItems.FirstOrDefault();
                if (observation != null)
                {
                    // When an observation is already held, only its idea count is copied from the
                    // fresh result; the held object and its category stay the same.
                    if (MainObservation != null || ObservationSummary != null)
                    {
                        if (MainObservation != null)
                        {
                            // The cast assumes the result has the same type as the held
                            // observation.
                            MainObservation.GroupTag.IdeasCount = ((ObservationItem)observation).GroupTag?.IdeasCount;
                        }
                        else
                        {
                            ObservationSummary.GroupTag.IdeasCount = ((ObservationSummaryItem)observation).GroupTag?.IdeasCount;
                        }
                    }
                    else if (observation.StructureId.Equals(observationStructureId))
                    {
                        this.MainObservation = observation as ObservationItem;
                        SelectedCategory = MainObservation?.SelectedCategory;
                    }
                    else if (observation.StructureId.Equals(observationSummaryStructureId))
                    {
                        ObservationSummary = observation as ObservationSummaryItem;
                        SelectedCategory = ObservationSummary?.SelectedCategory;
                    }
                }
                
            }
        }
        #region Command Handlers
        private async void AddIdeaCommandHandler()
        {
            // A screen opened from a notification may have no observation yet, so it is fetched
            // with the stripped tag before navigating.
            if (this.fromNotification && MainObservation == null && ObservationSummary == null)
            {
                await this.LoadObservation(this.uuidNotification);
            }
            // Passes RefreshCommand to the root page when the create flow starts.
            BCRootPage.RootPageInstance.RegisterSubprocessFirstPage(RefreshCommand);
            // A null idea argument opens the create page for a new idea. If neither observation
            // could be loaded, nothing is pushed.
            if (this.MainObservation != null) 
            {
                _ = this.Navigation.PushAsync(new BCCreateIdeaPage(false) { BindingContext = new BCCreateIdeaViewModel(this.MainObservation, this.MainObservation.HasGroup, null) });
            }
            else if(this.ObservationSummary != null)
            {
                _ = this.Navigation.PushAsync(new BCCreateIdeaPage(false) { BindingContext = new BCCreateIdeaViewModel(this.ObservationSummary, this.ObservationSummary.HasGroup,null) });
            }
        }
        private async void EditIdeaCommandHandler(RootPickerItem pickedItem)
        {
            if (this.fromNotification && MainObservation == null && ObservationSummary == null)
            {
                await this.LoadObservation(this.uuidNotification);
            }
            BCRootPage.RootPageInstance.RegisterProcessFirstPage(null);
            if (MainObservation != null)
            {
                // The picked idea is read back from the picker item's CommandParameter, and the
                // cached goals go along for the edit form.
                _ = this.Navigation.PushAsync(new BCCreateIdeaPage(false) { BindingContext = new BCCreateIdeaViewModel(this.MainObservation, this.MainObservation.HasGroup, (pickedItem.CommandParameter) as IdeaItem, false, allGoals) });
            }
            else if (this.ObservationSummary != null)
            {
                _ = this.Navigation.PushAsync(new BCCreateIdeaPage(false) { BindingContext = new BCCreateIdeaViewModel(this.ObservationSummary, this.ObservationSummary.HasGroup, (pickedItem.CommandParameter) as IdeaItem, false, allGoals) });
            }
        }
        /// <summary>
        /// Both picker entries carry the same idea. Their commands are typed for RootPickerItem,
        /// which is why the edit and delete handlers read the idea from CommandParameter.
        /// </summary>
        private void ShowPickerCommandHandler(IdeaItem ideaItem)
        {
            BCRootPage.RootPageInstance.ShowPicker(new ObservableCollection<RootPickerItem>()
            {
                new RootPickerItem()
                {
                    Text = TextResources.bc_edit_idea.ToUpper(),
                    Command = EditIdeaCommand,
                    CommandParameter = ideaItem,
                },
                new RootPickerItem()
                {
                    Text = TextResources.bc_remove_idea.ToUpper(),
                    Command = ShowDeleteIdeaPopupCommand,
                    CommandParameter = ideaItem
                }
            });
        }
        private void ShowDeleteIdeaPopupHandler(RootPickerItem pickedItem)
        {
            var ideaItem = pickedItem.CommandParameter as IdeaItem;
            string popupCategory = null;

            // The popup image comes from the observation's category when an observation is loaded,
            // otherwise from the idea's own category.
            if (MainObservation != null || ObservationSummary != null)
            {
                popupCategory = MainObservation != null ? MainObservation.SelectedCategory?.PopUpImage : ObservationSummary.SelectedCategory?.PopUpImage;
            }
            else 
            {
                popupCategory = ideaItem?.SelectedCategory?.PopUpImage;
            }

            // Everything in this callback runs only when the user confirms, and only after the
            // service reports a successful removal.
            BCPopupUtils.ActionOrCancelPopup(Navigation, async () => {
                if (await this.bcIdeaService.RemoveIdeaAsync(new BCRemoveContentRequest(ideaItem.ContentId)))
                {
                    // Not awaited; the list reload runs while the count below is adjusted.
                    this.LoadIdeas(ideaItem.Uuid);
                    if (MainObservation != null || ObservationSummary != null)
                    {
                        var observationBase = MainObservation == null ? (ObservationBaseItem) ObservationSummary : (ObservationBaseItem) MainObservation;
                        if (observationBase?.Tags != null)
                        {
                            int ideasCount = 0;
                            // IdeasCount is held as a string. A value that fails to parse leaves
                            // 0, so the count is not changed; "3" becomes "2".
                            int.TryParse(observationBase.GroupTag.IdeasCount, out ideasCount);

                            // The guard keeps the count from going below zero.
                            if (ideasCount > 0)
                            {
                                observationBase.GroupTag.IdeasCount = (ideasCount - 1).ToString();
                            }
                        }

                    }

                    if (ideaItem != null && ideaItem.UuidNoSite.IsNotNullOrEmpty() && ideaItem.ContentId.IsNotNullOrEmpty())
                    {
                        PageTrackFactory.SetAnalyticsPageView("/btc/" + ideaItem.UuidNoSite + "/idea/delete/" + ideaItem.ContentId, "BoostTheChange: Delete Idea");
                    }
                }

            }, popupCategory, TextResources.bc_remove_idea_popup, TextResources.cancel.ToUpper(), TextResources.remove.ToUpper());
        }
        #endregion

        /// <summary>
        /// Returns the first translated string for one content path, or null when none comes back.
        /// </summary>
        public async Task<string> GetTranslation(string contentId, string path)
        {
            // The locale is sent with underscores, so "en-US" is sent as "en_US".
            string locale = LocalizeService.GetLocale().Replace('-', '_');

            var request = new BCTranslateRequest(contentId, locale, new[] { path });

            return new BCTranslationItem(await this.translateService.GetTranslationAsync(request), locale, false)
                ?.TranslatedList
                ?.FirstOrDefault();
        }
        /// <summary>
        /// Polls every 100 ms for up to 20 tries, about two seconds, and raises DataLoaded on the
        /// main thread once a handler is attached. If none attaches in that time, the event is
        /// never raised for this load.
        /// </summary>
        private async Task DelaySetDataLoaded()
        {
            int i = 0;
            while (i < 20)
            {
                await Task.Delay(100);
                if (this.DataLoaded != null)
                {
                    await Device.InvokeOnMainThreadAsync(() => 
                    {
                        this.DataLoaded?.Invoke(this, EventArgs.Empty);
                    });
                    break;
                }
                i++;
                
            }
        }
    }

}
