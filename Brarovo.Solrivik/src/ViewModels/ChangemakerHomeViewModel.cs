/*
 * Loads the changemaker home screen from three configured content ids: the landing content, the
 * list of challenge steps, and the current user's per-form status. It then merges that status into
 * the step list to decide which steps can be opened. InitializePageAsync runs the three loads in
 * that order because the status merge walks the StatusItems filled by the step-list load. The
 * parameterless constructor starts loading immediately, while Init and the refresh command rerun
 * the same sequence. GoToChallengeCommand navigates to a step's route only when the merge marked
 * it Available or Completed.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ChangemakerHomeViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The three request fields are rebuilt on every load, so each holds the most recent
        /// request sent.
        /// </summary>
        ChangemakerLandingRequest landingRequest;
        ChangemakerStatusRequest statusRequest;
        ChangemakerChallengesStatusRequest challengesStatusRequest;
        string logoNavigationBar;
        ChangemakerLandingItem landingItem;
        ObservableCollection<ChangemakerStatusItem> statusItems;
        ChangemakerChellengesStatusItem challengesStatusItem;

        #endregion

        #region Properties       

        public string LogoNavigationBar
        {
            get { return logoNavigationBar; }
            set
            {
                SetProperty(ref logoNavigationBar, value);
            }
        }

        public ChangemakerLandingItem LandingItem
        {
            get {return landingItem; }
            set {SetProperty(ref landingItem, value);}            
        }
        public ObservableCollection<ChangemakerStatusItem> StatusItems
        {
            get { return statusItems; }
            set {  SetProperty(ref statusItems, value);
            }
        }
        public ChangemakerChellengesStatusItem ChallengesStatusItem
        {
            get { return challengesStatusItem; }
            set { SetProperty(ref challengesStatusItem, value); }
        }


        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }
        public ICommand RefreshCommand { get; }
        #endregion

        #region ICommands

        public ICommand GoToChallengeCommand { get; set; }

        #endregion

        private readonly IChangemakerService changemakerService = DependencyService.Get<IChangemakerService>();

        #region Constructors

        /// <summary>
        /// Sets up the commands and the navigation-bar logo without loading any content. The logo
        /// URL comes from the imageNavigationBar configuration entry, turned into an image URL by
        /// RouterUtils.
        /// </summary>
        public ChangemakerHomeViewModel(bool a) : base()
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.Changemaker["imageNavigationBar"].ToString());           

            this.GoToChallengeCommand = new Command<ChangemakerStatusItem>(GoToChallengeCommandHandler);
        }

        /// <summary>
        /// Starts the full load sequence without waiting for it. The view model is returned before
        /// any content arrives, and its properties fill in as each load finishes.
        /// </summary>
        public ChangemakerHomeViewModel() : this(false)
        {
            InitializePageAsync().ConfigureAwait(false);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Reruns the same sequence and returns before loading completes.
        /// </summary>
        public void Init()
        {
            InitializePageAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The loads run one after another, not in parallel, because LoadChallengesStatusAsync
        /// iterates StatusItems, which LoadChallengeListAsync assigns. If the list load fails,
        /// StatusItems keeps its previous value, or stays null on the first load. In the null case
        /// the status loop throws, and LoadChallengesStatusAsync logs the exception.
        /// </summary>
        public async Task InitializePageAsync()
        {
            await LoadChangemakerLandingAsync();
            await LoadChallengeListAsync();
            await LoadChallengesStatusAsync();
        }
        #endregion

        #region Load Methods

        private async Task LoadChangemakerLandingAsync()
        {
            try
            {
                string changemakerContentId = ConfigurationFacade.Configuration.Changemaker["challengeLandingId"].ToString();
                landingRequest = new ChangemakerLandingRequest(changemakerContentId);

                ChangemakerContent changemakerContent = await changemakerService.GetChangemakerLandingAsync(landingRequest);

                // On a refresh the existing item is reloaded in place, so the LandingItem
                // reference stays the same and no property change is raised for it. Only the first
                // load that reaches this point creates the item.
                if (LandingItem != null)
                {
                    LandingItem.Reload(changemakerContent);
                    return;
                }

                LandingItem = new ChangemakerLandingItem(changemakerContent);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Sent from finally, so a page view is tracked on every landing load, including
                // failed loads and each refresh.
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), TextResources.zch_challenge_boost_your_power));
            }
        }

        private async Task LoadChallengeListAsync()
        {
            try
            {
                string changemakerContentId = ConfigurationFacade.Configuration.Changemaker["challengeStatusId"].ToString();
                statusRequest = new ChangemakerStatusRequest(changemakerContentId);

                ChangemakerContent changemakerContent = await changemakerService.GetChangemakerStatusAsync(statusRequest);

                var statusListItem = new ChangemakerStatusListItem(changemakerContent);


                // A new collection replaces the old one on every load, so bound lists are rebound
                // rather than edited item by item.
                StatusItems = new ObservableCollection<ChangemakerStatusItem>(statusListItem.Items);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }

        }

        private async Task LoadChallengesStatusAsync()
        {
            try
            {
                // The current user's id scopes the status request. The challengesStatusStructureId
                // configuration entry names the structure to query.
                var userProfile = Facades.Get<IInetGecoUserService>().OwnUser;

                string challengesStatusId = ConfigurationFacade.Configuration.Changemaker["challengesStatusStructureId"].ToString();
                challengesStatusRequest = new ChangemakerChallengesStatusRequest(challengesStatusId, userProfile.Id);

                ChangemakerStatusContent challengesStatusContent = await changemakerService.GetChangemakerChallengesStatusAsync(challengesStatusRequest);

                ChallengesStatusItem = new ChangemakerChellengesStatusItem(challengesStatusContent);

                // An item whose Name has no status entry is skipped and keeps its default flags.
                foreach (var item in StatusItems)
                {
                    // Only for opened challenges step
                    if (item.Status == ChallengeStatus.opened)
                    {
                        // This ChallengeStatus is the dictionary on the status item, keyed by each
                        // step's Name.
                        if (!ChallengesStatusItem.ChallengeStatus.TryGetValue(item.Name, out var formStatus))
                        {
                            continue;
                        }

                        // Form statuses other than completed and pending match no case here and
                        // leave both flags untouched. For example, an opened step with a completed
                        // form becomes Available.
                        switch (formStatus)
                        {
                            case ChallengeFormStatus.completed:
                                // Always true inside this branch, because the enclosing check
                                // already limits items to opened status.
                                if (item.Status != ChallengeStatus.closed){
                                    item.Available = true;
                                }                            
                                break;
                            // A pending form marks the item Completed, not Available.
                            case ChallengeFormStatus.pending:
                                item.Completed = true;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion

        #region Commands Methods

        /// <summary>
        /// After the merge, a step with neither flag set ignores the tap. The route is passed to
        /// NavigateAsync with false as the second argument.
        /// </summary>
        private async Task GoToChallengeCommandAsync(ChangemakerStatusItem item)
        {
            if (item.Available || item.Completed)
            {
                await NavigationServiceFacade.NavigateAsync(item.Route, false);
            }
        }

        /// <summary>
        /// IsRefreshing is set before the full three-step reload and cleared after it, so the
        /// refresh indicator covers all three loads.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializePageAsync();

            IsRefreshing = false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the analytics URL from the fixed /changemaker tab and a route list with a single
        /// entry, passing null as the third argument.
        /// </summary>
        string GetTrackUrl()
        {
            string currentTab = "/changemaker";

            List<string> routes = new List<string>();

            routes.Add("/changemaker");

            var url = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(currentTab, routes, null);

            return url;
        }
        #endregion

        #region Commands handlers methods

        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        private void GoToChallengeCommandHandler(ChangemakerStatusItem item)
        {
            GoToChallengeCommandAsync(item).ConfigureAwait(false);
        }

        #endregion
    }


}
