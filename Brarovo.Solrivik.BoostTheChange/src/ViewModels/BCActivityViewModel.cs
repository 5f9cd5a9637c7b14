/*
 * Backs a screen that lists either the user's contributions or their notifications, chosen once by
 * the constructor flag, together with a notification badge and category filter chips. The
 * constructor wires the commands and starts Init, which waits for the root page's global
 * categories, reads the chips, then loads the first page of the chosen list. Load-more, refresh
 * and category taps each cancel the shared CancellationTokenSource, create a new one and run
 * UpdateCurrentFilterResults, which drops any result whose token was cancelled while waiting. Each
 * load ends by broadcasting ContributionsShown over MessagingCenter and recomputing the
 * empty-state, list and badge flags.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.Service.Model.Activity;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.BoostTheChange.Service.Model;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// Paging state lives in the two BCActivityPageItem properties. The number of items they
    /// already hold is the offset for the next request, and the More flags decide whether load-more
    /// fetches at all.
    /// </summary>
    public class BCActivityViewModel : BCBaseViewModel
    {
        #region Variables
        /// <summary>
        /// Shared by LoadMore, Refresh and category taps, each of which replaces it after
        /// cancelling the previous one, so only the most recently started load applies its results.
        /// Init does not use it.
        /// </summary>
        public CancellationTokenSource loadingCancellationTS;
        private BCActivityPageItem contributionsPageItem;
        private BCActivityPageItem notificationsPageItem;
        /// <summary>
        /// Resolved once through DependencyService when the view model is created.
        /// </summary>
        private readonly IBCActivityService activityService = DependencyService.Get<IBCActivityService>();
        /// <summary>
        /// Starts true, and UpdateVisibility only ever sets it to true.
        /// </summary>
        private bool listVisibility = true;
        private ObservableCollection<CategoryItem> categoryItems;
        /// <summary>
        /// Null when no chip is selected; otherwise its parent's SubCategoryId becomes the request
        /// filter.
        /// </summary>
        private CategoryItem selectedCategory;
        /// <summary>
        /// Kept as the text the service returns; an empty value or "0" hides the badge.
        /// </summary>
        private string notificationCount;
        private bool noNotificationsFoundVisible;
        private bool noContributionsFoundVisible;
        private bool contributionsShown;
        private bool showNotificationCount;
        /// <summary>
        /// Set after each page load; while a flag is false, load-more makes no request for that
        /// list.
        /// </summary>
        private bool moreContributions;
        private bool moreNotifications;
        private string emptySearchImageUrl;
        private bool isRefreshing;
        private bool isLoading;
        #endregion

        #region Getters / Setters
        public BCActivityPageItem ContributionsPageItem
        {
            get => contributionsPageItem;
            set => SetProperty(ref contributionsPageItem, value);
        }

        public BCActivityPageItem NotificationsPageItem
        {
            get => notificationsPageItem;
            set => SetProperty(ref notificationsPageItem, value);
        }

        public ObservableCollection<CategoryItem> CategoryItems
        {
            get => categoryItems;
            set => SetProperty(ref categoryItems, value);
        }

        public CategoryItem SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        public string NotificationCount
        {
            get => notificationCount;
            set => SetProperty(ref notificationCount, value);
        }

        public bool NoNotificationsFoundVisible
        {
            get => noNotificationsFoundVisible;
            set => SetProperty(ref noNotificationsFoundVisible, value);
        }

        public bool NoContributionsFoundVisible
        {
            get => noContributionsFoundVisible;
            set => SetProperty(ref noContributionsFoundVisible, value);
        }

        public bool ListVisibility
        {
            get => listVisibility;
            set => SetProperty(ref listVisibility, value);
        }

        public bool ContributionsShown
        {
            get => contributionsShown;
            set => SetProperty(ref contributionsShown, value);
        }

        public bool ShowNotificationCount
        {
            get => showNotificationCount;
            set => SetProperty(ref showNotificationCount, value);
        }

        public bool MoreContributions
        {
            get => moreContributions;
            set => SetProperty(ref moreContributions, value);
        }

        public bool MoreNotifications
        {
            get => moreNotifications;
            set => SetProperty(ref moreNotifications, value);
        }

        public string EmptySearchImageUrl
        {
            get => emptySearchImageUrl;
            set => SetProperty(ref emptySearchImageUrl, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetProperty(ref isLoading, value);
        }
        #endregion


        #region Commands Variables
        public ICommand PlusIconTappedCommand { get; }
        public ICommand CategoryTapCommand { get; }
        public ICommand LoadMoreCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand ShowSearchPageCommand { get; }
        #endregion

        #region Methods

        /// <summary>
        /// IsLoading is raised before Init so the screen starts in its loading state. Init is async
        /// void, so the constructor returns at Init's first await, before any data arrives.
        /// </summary>
        public BCActivityViewModel(bool showContributions = true)
        {
            PlusIconTappedCommand = new Command(PlusIconTappedCommandHandler);
            CategoryTapCommand = new Command<CategoryItem>(CategoryTapCommandHandler);

            LoadMoreCommand = new Command(LoadMoreCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            ShowSearchPageCommand = new Command(ShowSearchPageCommandHandler);

            this.IsLoading = true;
            // Must be set before Init, which reads it to choose which list to fetch; nothing in
            // this class changes it afterwards.
            ContributionsShown = showContributions;
            Init();
        }

        /// <summary>
        /// Runs the first load. If the root page's category task yields null, it clears loading and
        /// returns without fetching either list or sending the visibility message.
        /// </summary>
        private async void Init()
        {
            try
            {
                /*** DATA LOADING ***/
                await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

                // Reading Result here does not block, because the task was awaited just above and
                // has completed.
                if (BCRootPage.RootPageInstance.LoadGlobalCategoriesTask.Result == null)
                {
                    IsLoading = false;
                    UpdateVisibility();
                    return;
                }

                CategoryItems = BCGlobals.CategoryPageItem.GetCategoryItemsCopy();

                // Search
                try
                {
                    // Wrapped in its own try so a missing or unreadable emptySearchImage setting
                    // only leaves the image unset instead of skipping the data load.
                    string url = ConfigurationFacade.Configuration.BoostTheChange["emptySearchImage"].ToString();
                    url = RouterUtils.GetGraphQLUrlImage(url, RouterUtils.ErrorImageEnum.empty_list);
                    EmptySearchImageUrl = url;
                }
                catch (System.Exception)
                {
                }

                // Not awaited: the badge request runs alongside the list request below, and its
                // result is applied whenever it returns.
                UpdateNotifications();

                // Get Data
                if (ContributionsShown)
                {
                    // On first load the page item is still null, so the offset argument falls back
                    // to "0".
                    List<BCJasonBaseItem> itemList = await activityService.GetMyActivities("", GenericUtils.GetPageSize().ToString(), ContributionsPageItem?.Items?.Count.ToString() ?? "0");
                    ContributionsPageItem = new BCActivityPageItem(itemList, GenericUtils.GetPageSize());

                    // With a page size of 20, a first page of 7 items clears MoreContributions, so
                    // load-more will not request again.
                    if (ContributionsPageItem?.Items?.Count < GenericUtils.GetPageSize())
                    {
                        MoreContributions = false;
                    }
                    else
                    {
                        MoreContributions = true;
                    }
                    
                }
                else
                {
                    List<BCMyNotifications> itemList = await activityService.GetMyNotifications("", GenericUtils.GetPageSize().ToString(), NotificationsPageItem?.Items?.Count.ToString() ?? "0");
                    NotificationsPageItem = new BCActivityPageItem(itemList, GenericUtils.GetPageSize());

                    // The notifications flag is only touched when a page item exists.
                    if (NotificationsPageItem != null)
                    {
                        if (NotificationsPageItem.Items?.Count < GenericUtils.GetPageSize())
                        {
                            MoreNotifications = false;
                        }
                        else
                        {
                            MoreNotifications = true;
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached even when a request above throws, because the empty catch swallows it; the
            // visibility message, loading flag and visibility update follow either way.
            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY", ContributionsShown);

            IsLoading = false;
            UpdateVisibility();
        }

        public async void UpdateNotifications()
        {
            try
            {
                // When the service returns null the previous NotificationCount is kept and the
                // badge is recomputed from it.
                BCNotificationsCount count = await activityService.GetMyNotificationCount();
                if (count != null)
                    NotificationCount = count.TotalNotifications;

                if (string.IsNullOrEmpty(NotificationCount) || NotificationCount == "0")
                {
                    ShowNotificationCount = false;
                }
                else
                {
                    ShowNotificationCount = true;
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Shows the list and hides the empty message for the active list only when it has items;
        /// with no items it leaves those flags as they are. The badge check is the same one
        /// UpdateNotifications applies, so the badge follows the latest count after every load.
        /// </summary>
        private void UpdateVisibility()
        {
            if (ContributionsShown)
            {
                // Contributions
                if (ContributionsPageItem?.Items.Count > 0)
                {
                    NoContributionsFoundVisible = false;
                    ListVisibility = true;
                }
            }
            else
            {
                // Notifications
                if (NotificationsPageItem?.Items.Count > 0)
                {
                    NoNotificationsFoundVisible = false;
                    ListVisibility = true;
                }
            }
            if (string.IsNullOrEmpty(NotificationCount) || NotificationCount == "0")
            {
                ShowNotificationCount = false;
            }
            else
            {
                ShowNotificationCount = true;
            }

        }

        private void ShowSearchPageCommandHandler()
        {
            // The push is not awaited, and a new search view model is created on every tap.
            Navigation.PushAsync(new BCSearchPage { BindingContext = new BCSearchViewModel() });
        }

        private void LoadMoreCommandHandler()
        {
            // Cancel previous load.
            loadingCancellationTS?.Cancel();
            loadingCancellationTS = new CancellationTokenSource();
            // Not awaited, so the command returns immediately; if another command cancels this
            // token before the service call returns, the fetched page is dropped.
            UpdateCurrentFilterResults(loadingCancellationTS.Token, true);
        }

        private async void RefreshCommandHandler()
        {
            // Stays true until the awaited reload below finishes.
            IsRefreshing = true;
            // Cancel previous load.
            loadingCancellationTS?.Cancel();
            loadingCancellationTS = new CancellationTokenSource();

            // The same message is sent again at the end of UpdateCurrentFilterResults, once the
            // reload is done.
            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY", ContributionsShown);
            // Reloads from the first page (incrementPage false) while keeping the selected
            // category filter.
            await UpdateCurrentFilterResults(loadingCancellationTS.Token);

            IsRefreshing = false;
        }

        private async void PlusIconTappedCommandHandler()
        {
            // Hands RefreshCommand to the root page before navigating, then waits for the global
            // categories task so the category page opens only after it completes.
            BCRootPage.RootPageInstance.RegisterProcessFirstPage(RefreshCommand);
            await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

            await Navigation.PushAsync(new BCObservationCategoryPage { BindingContext = new BCObservationCategoryViewModel() });
        }

        /// <summary>
        /// Tapping the selected chip clears the filter; tapping another one makes it the only
        /// selected chip. Either way the list is reloaded from the first page with the new filter.
        /// </summary>
        private void CategoryTapCommandHandler(CategoryItem categoryItem)
        {
            if (categoryItem.Selected)
            {
                // Searching With Previous Category - Deselect Category
                categoryItem.Selected = false;
                SelectedCategory = null;
            }
            else
            {
                foreach (CategoryItem category in CategoryItems)
                {
                    category.Selected = false;
                }
                categoryItem.Selected = true;
                SelectedCategory = categoryItem;
            }

            // Cancel previous load.
            loadingCancellationTS?.Cancel();
            loadingCancellationTS = new CancellationTokenSource();
            // Not awaited, so the visibility message below is sent before the new results arrive.
            UpdateCurrentFilterResults(loadingCancellationTS.Token);

            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY", ContributionsShown);
        }

        /// <summary>
        /// Notification entries for new observations and ideas open their detail page by ContentId;
        /// any other entry is routed by comparing its StructureId with the configured
        /// observationStructureId.
        /// </summary>
        public void SeeMore(ObservationBaseItem observationTapped)
        {
            if (observationTapped?.Notification?.NotificationType == BCNotificationType.NewObservation)
            {
                Navigation.PushAsync(new BCSingleObservationDetailPage { BindingContext = new BCSingleObservationDetailViewModel(observationTapped?.Notification?.ContentId) });
                return;
            }
            if (observationTapped?.Notification?.NotificationType == BCNotificationType.NewIdea)
            {
                Navigation.PushAsync(new BCSingleIdeaDetailPage { BindingContext = new BCSingleIdeaDetailViewModel(observationTapped?.Notification?.ContentId) });
                return;
            }
            // The item must be an ObservationItem when the ids match and an ObservationSummaryItem
            // otherwise, or the cast throws.
            if (observationTapped.StructureId == ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString())
            {
                //Observation
                Navigation.PushAsync(new BCObservationDetailPage(false, null, false) { BindingContext = new BCObservationDetailViewModel((ObservationItem)observationTapped, observationTapped.HasGroup) });
            }
            else
            {
                //Helper
                Navigation.PushAsync(new BCObservationDetailPage(false, null, false) { BindingContext = new BCObservationDetailViewModel((ObservationSummaryItem)observationTapped, observationTapped.HasGroup) });
            }
        }

        /// <summary>
        /// A null item is ignored.
        /// </summary>
        public void ProjectDetail(BCProjectItem projectItem)
        {
            if (projectItem != null)
            {
                Navigation.PushAsync(new BCProjectDetailPage { BindingContext = new BCProjectDetailViewModel(projectItem) });
            }
        }

        /// <summary>
        /// Reloads the active list using the selected category as filter. With incrementPage false
        /// it fetches the first page and replaces the page item; with true it appends the next
        /// page, but only while the matching More flag is set. The token is checked only after the
        /// service call returns, so a superseded request still completes but its items are
        /// discarded.
        /// </summary>
        public async Task UpdateCurrentFilterResults(CancellationToken cancellationToken, bool incrementPage = false)
        {
            // The filter is the selected chip's parent SubCategoryId, or an empty string when
            // nothing is selected or that id is null.
            try
            {
                /*** DATA LOADING ***/
                string categoryFilter = SelectedCategory?.CategoryParent?.SubCategoryId != null ? SelectedCategory?.CategoryParent.SubCategoryId : "";

                if (ContributionsShown)
                {
                    // Stays null unless a load-more page was fetched and applied; the More check
                    // below then falls back to the total item count.
                    int? fetchedCount = null;
                    if (incrementPage)
                    {
                        // LoadMore

                        if (MoreContributions)
                        {
                            // The current item count is the third argument, so with 40 items
                            // loaded the request passes "40".
                            List<BCJasonBaseItem> itemList = await activityService.GetMyActivities(categoryFilter, GenericUtils.GetPageSize().ToString(), ContributionsPageItem?.Items?.Count.ToString() ?? "0");

                            if (!cancellationToken.IsCancellationRequested)
                            {
                                // Appends to the existing page item; a cancelled request leaves
                                // the list unchanged.
                                ContributionsPageItem.Add(itemList, GenericUtils.GetPageSize());
                                fetchedCount = itemList?.Count;
                            }
                        }
                    }
                    else
                    {
                        // A fresh load always asks from "0" and, once applied, replaces whatever
                        // was loaded before.
                        List<BCJasonBaseItem> itemList = await activityService.GetMyActivities(categoryFilter, GenericUtils.GetPageSize().ToString(), "0" );

                        if (!cancellationToken.IsCancellationRequested)
                        {
                            ContributionsPageItem = new BCActivityPageItem(itemList, GenericUtils.GetPageSize());
                        }
                    }

                    // Any fetched page shorter than one page size means the server has nothing more. With
                    // a page size of 20, a first page of 12 items clears the flag, and LoadMore
                    // then makes no request.
                    if ((fetchedCount ?? ContributionsPageItem?.Items?.Count) < GenericUtils.GetPageSize())
                    {
                        MoreContributions = false;
                    }
                    else if (fetchedCount != null || !incrementPage)
                    {
                        // Set back to true only when a page was actually fetched or on a fresh
                        // load, so a skipped or cancelled load-more leaves the flag as it was. For
                        // example, a load-more returning 20 items with page size 20 keeps it true.
                        MoreContributions = true;
                    }

                }
                else
                {
                    int? fetchedCount = null;
                    if (incrementPage)
                    {
                        // LoadMore

                        if (MoreNotifications)
                        {
                            // Same offset rule as contributions: the current notification count is
                            // sent as the third argument.
                            List<BCMyNotifications> itemList = await activityService.GetMyNotifications(categoryFilter, GenericUtils.GetPageSize().ToString(), NotificationsPageItem?.Items?.Count.ToString() ?? "0");

                            if (!cancellationToken.IsCancellationRequested)
                            {
                                NotificationsPageItem.Add(itemList, GenericUtils.GetPageSize());
                                fetchedCount = itemList?.Count;
                            }
                        }
                    }
                    else
                    {
                        List<BCMyNotifications> itemList = await activityService.GetMyNotifications(categoryFilter, GenericUtils.GetPageSize().ToString(), "0");

                        if (!cancellationToken.IsCancellationRequested)
                        {
                            NotificationsPageItem = new BCActivityPageItem(itemList, GenericUtils.GetPageSize());
                        }
                    }

                    // The notifications flag is only touched when a page item exists.
                    if (NotificationsPageItem != null)
                    {
                        if ((fetchedCount ?? NotificationsPageItem.Items?.Count) < GenericUtils.GetPageSize())
                        {
                            MoreNotifications = false;
                        }
                        else if (fetchedCount != null || !incrementPage)
                        {
                            MoreNotifications = true;
                        }
                    }
                }
            }
            catch
            {
            }
            // Runs after the empty catch too, so visibility is refreshed even when a request fails
            // or its result was dropped.
            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY", ContributionsShown);
            UpdateVisibility();
        }
        #endregion
    }
}
