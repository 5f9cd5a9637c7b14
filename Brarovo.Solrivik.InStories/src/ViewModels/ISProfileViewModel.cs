/*
 * Backs a user profile screen: it loads one user's details, their first feed page and their feed
 * count from services, and exposes commands for following, paging, navigation, profile photo and
 * impersonation. Initialize runs LoadGecoUserAsync once, and refresh and each follow action run it
 * again after setting invalidateCache. The follow, unfollow, validate and channel list actions
 * skip when IsBusy is already set, while paging has its own isLoadingMoreFeeds flag. When built
 * with attachToFeedEvents, the view model listens for feed removed and feed published messages and
 * reloads the feeds on the next Initialize; Dispose drops those subscriptions.
 */
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.Utils;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISProfileViewModel : ISBaseViewModel, IDisposable
    {
        #region Properties
        public GecoUserItem GecoUserItem { get => gecoUserItem; set => SetProperty(ref gecoUserItem, value); }
        public ColumnsFeedPageItem FeedPageItem { get => feedPageItem; set => SetProperty(ref feedPageItem, value); }
        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }
        public bool UserIsLoaded { get => userIsLoaded; set => SetProperty(ref userIsLoaded, value); }
        public int UserFeedCount { get => userFeedCount; set => SetProperty(ref userFeedCount, value); }
        /// <summary>
        /// Scales with screen height and truncates on the int cast, e.g. a height of 1000 gives
        /// 49.261082, so 49.
        /// </summary>
        public int ButtonHeight => (int)(Globals.ScreenHeight * 0.049261082f);

        #endregion

        #region Commands
        public ICommand FollowButtonCommand { get; }
        public ICommand UnFollowButtonCommand { get; }
        public ICommand ValidateFollowButtonCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand FeedCommand { get; }
        public ICommand EditProfileCommand { get; }
        public ICommand LoadMoreFeedsCommand { get; }
        public ICommand StopImpersonationCommand { get; }
        public ICommand GoToFollowersCommand { get; }
        public ICommand GoToFollowingCommand { get; }
        public ICommand ShowChannelList { get; }
        #endregion

        #region Services
        private readonly IPageFactory pageFactory = DependencyService.Get<IPageFactory>();
        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();
        private readonly IFriendsService friendsService = DependencyService.Get<IFriendsService>();
        private readonly IFollowService followService = DependencyService.Get<IFollowService>();
        private readonly IFeedService feedService = DependencyService.Get<IFeedService>();
        private readonly IImpersonationService impersonationService = DependencyService.Get<IImpersonationService>();
        private readonly IActivateUserService activateUserService = DependencyService.Get<IActivateUserService>();
        #endregion

        #region Private members
        private ISFollowersPage isFollowersPage;
        private ISFollowedPage isFollowedPage;

        private ImageProfilePopupPage imageProfilePopupPage;
        private ImageProfilePopupViewModel imageProfilePopupViewModel;

        private FeedsFromGecoUserRequest feedsFromGecoUserRequest;
        private UserFeedCountRequest feedCountFromGeccoUserRequest;

        /// <summary>
        /// Set to true by refresh and by the follow, unfollow and validate actions, and no shown
        /// code sets it back, so every later user, feed and paging request passes true once any of
        /// these has run.
        /// </summary>
        private bool invalidateCache = false;
        /// <summary>
        /// Only becomes true after both the user info and the feeds loaded without throwing, so a
        /// failed first load is retried on the next Initialize; UserIsLoaded, by contrast, is
        /// forced true even on failure.
        /// </summary>
        private bool userHasBeenLoaded = false;

        /// <summary>
        /// Raised by the feed message subscriptions and consumed by Initialize, which reloads only
        /// the feeds when it is set.
        /// </summary>
        private bool feedsMustBeReloaded = false;
        private bool isLoadingMoreFeeds = false;

        private GecoUserItem gecoUserItem;
        private ColumnsFeedPageItem feedPageItem;
        private bool isRefreshing = false;
        private bool userIsLoaded = false;
        private int userFeedCount;
        #endregion

        #region Public methods
        /// <summary>
        /// Only builds the commands; the public constructor chains here so every instance gets them
        /// before the user is assigned.
        /// </summary>
        private ISProfileViewModel()
        {
            FollowButtonCommand = new Command(FollowButtonCommandHandler);
            UnFollowButtonCommand = new Command(UnFollowButtonCommandHandler);
            ValidateFollowButtonCommand = new Command(ValidateFollowButtonCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            FeedCommand = new Command<FeedItem>(FeedCommandHandler);
            EditProfileCommand = new Command(EditProfileCommandHandler);
            LoadMoreFeedsCommand = new Command(LoadMoreFeedsCommandHandler);
            StopImpersonationCommand = new Command(StopImpersonationCommandHandler);
            GoToFollowersCommand = new Command(GoToFollowersCommandHandler);
            GoToFollowingCommand = new Command(GoToFollowingCommandHandler);
            ShowChannelList = new Command(ShowChannelListCommandHandler);
        }

        public ISProfileViewModel(GecoUserItem gecoUser, bool attachToFeedEvents = false) : this()
        {
            this.GecoUserItem = gecoUser;
            // Uses the backing field directly; it holds the same object that the GecoUserItem
            // setter just stored.
            this.gecoUserItem.ReloadPlaceholderPhoto();
            this.feedsFromGecoUserRequest = new FeedsFromGecoUserRequest(gecoUser.IdGecoUser);
            // The structure id comes from the InStories configuration section and is fixed for the
            // life of this view model, as is the user id in both requests.
            this.feedCountFromGeccoUserRequest = new UserFeedCountRequest(ConfigurationFacade.Configuration.InStories["structureId"].ToString(), gecoUser.IdGecoUser);

            if (attachToFeedEvents)
            {
                SubscribeToFeedEvents();
            }
        }

        /// <summary>
        /// Returns at once and lets the load run in the background; exceptions are caught inside
        /// the called methods, so the discarded task does not carry them.
        /// </summary>
        public void Initialize()
        {
            if (!userHasBeenLoaded)
            {
                _ = LoadGecoUserAsync().ConfigureAwait(false);
            }
            else if (feedsMustBeReloaded)
            {
                // The continuation clears the flag whether the reload finished normally or
                // faulted, so a failed reload is not repeated until another feed message arrives.
                _ = LoadGecoUserFeedAsync().ContinueWith(x => feedsMustBeReloaded = false).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Unsubscribes even when the constructor never subscribed.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeToFeedEvents();
        }
        #endregion

        #region Private methods: load data
        private async Task LoadGecoUserAsync()
        {
            try
            {
                // UserIsLoaded becomes true as soon as the profile info is in, so the header can
                // show before the feeds finish loading.
                UserIsLoaded = false;

                await LoadGecoUserInfoAsync();
                UserIsLoaded = true;
                await LoadGecoUserFeedAsync();

                userHasBeenLoaded = true;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Keeps the screen out of its loading state after an error, even though
                // userHasBeenLoaded stays false.
                UserIsLoaded = true;
            }
        }

        /// <summary>
        /// On the first call, the item passed to the constructor is updated in place through
        /// Reload, so bindings to that same object see the new data; a new item is created only
        /// when the property is null.
        /// </summary>
        private async Task LoadGecoUserInfoAsync()
        {
            var gecoUserInfo = await gecoUserService.GetGecoUserAsync(new GecoUserRequest(this.GecoUserItem.IdGecoUser), invalidateCache);

            GecoUserItem gecoUserItem = GecoUserItem;


            if (gecoUserItem == null)
            {
                gecoUserItem = new GecoUserItem(gecoUserInfo);
                GecoUserItem = gecoUserItem;
            }
            else
            {
                GecoUserItem.Reload(gecoUserInfo);
            }
        }

        private async Task LoadGecoUserFeedAsync()
        {
            // Rewinds the paging request so the fetch starts at the first page instead of the
            // cursor left by LoadMoreFeedsAsync.
            feedsFromGecoUserRequest.Reset();

            // Feeds are fetched only for followed users or the own user; otherwise FeedPageItem
            // keeps whatever it held before, while the count below is fetched in both cases.
            if (GecoUserItem.IsFollowed || GecoUserItem.IsOwnUser)
            {
                FeedPage feedPage = await feedService.GetFeedPageAsync(feedsFromGecoUserRequest, invalidateCache);

                FeedPageItem = new ColumnsFeedPageItem(feedPage);
            }

            UserFeedCount = await feedService.GetUserFeedCountAsync(this.feedCountFromGeccoUserRequest);
        }

        private async Task RefreshGecoUserAsync()
        {
            // Forces the reload to bypass cached data; the flag stays on for later loads too.
            invalidateCache = true;
            IsRefreshing = true;
            await LoadGecoUserAsync();
            // LoadGecoUserAsync catches its own exceptions, so this line is reached after a failed
            // load as well and the refresh indicator is cleared.
            IsRefreshing = false;

        }

        private async Task LoadMoreFeedsAsync()
        {
            try
            {
                // Paging stops when no page has been loaded yet, a page is still loading or the
                // last page reported no next page.
                if (!isLoadingMoreFeeds && FeedPageItem != null && FeedPageItem.HasNextPage)
                {
                    // Set before the request so that further scroll-end triggers during the await
                    // are ignored by the guard above.
                    isLoadingMoreFeeds = true;
                    // Moves the request to the cursor reported by the last loaded page, and the
                    // result is appended to the existing page item instead of replacing it.
                    feedsFromGecoUserRequest.NextPage(FeedPageItem.NextCursor);

                    FeedPageItem.Add(await feedService.GetFeedPageAsync(feedsFromGecoUserRequest, invalidateCache));
                    isLoadingMoreFeeds = false;
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag after an error lets the next scroll trigger try the same page
                // again.
                isLoadingMoreFeeds = false;
                log.WriteLine(ex);
            }
        }
        #endregion

        #region Private methods: Actions
        private async Task FollowGecoUserAsync()
        {
            try
            {
                // Taps that arrive while another action holds IsBusy are dropped, not queued.
                if (!IsBusy)
                {
                    IsBusy = true;

                    // Users without an activated site get the no-account popup and no follow
                    // request is sent.
                    if (GecoUserItem.IsSiteActivated)
                    {
                        // The item is marked before the server call; the full reload below then
                        // replaces its state with the server's.
                        GecoUserItem.FollowingRequestSent();
                        await followService.FollowAsync(new FollowRequest(GecoUserItem.IdGecoUser));
                        invalidateCache = true;

                        // The pause comes before the reload so that, with invalidateCache set, the
                        // reload asks the server for the user's data after the change.
                        await TaskUtils.WaitForServerUpdatesData();
                        await LoadGecoUserAsync();
                    }
                    else
                    {
                        ISPopupUtils.UserNoAccountPopup(Navigation);
                    }

                    // Only reached on success; the catch clause resets IsBusy on failure so the
                    // buttons do not stay locked.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Called only from the confirmation popup callback, not directly by the command, and
        /// follows the same mark, request, wait and reload order as following.
        /// </summary>
        private async Task UnFollowGecoUserAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    GecoUserItem.UnFollowingRequestSent();
                    await followService.UnFollowAsync(new UnFollowRequest(GecoUserItem.IdGecoUser));
                    invalidateCache = true;

                    await TaskUtils.WaitForServerUpdatesData();
                    await LoadGecoUserAsync();

                    IsBusy = false;
                }
            }
            catch(Exception ex)
            {
                IsBusy = false;
                log.WriteLine(ex);
            }
        }

        private async Task ValidateFriendAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    GecoUserItem.ValidateFollowingRequestSent();

                    // Confirms the pending follow request through its follow id, which means
                    // ItsFollow must be set when this command runs.
                    await friendsService.ValidateFriendAsync(new ValidateFriendRequest(GecoUserItem.ItsFollow.IdFollow));
                    invalidateCache = true;

                    await TaskUtils.WaitForServerUpdatesData();
                    await LoadGecoUserAsync();

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The root page is disabled for the whole switch plus a fixed 700 ms pause, and it is
        /// enabled again in both the success and the error path so the screen cannot stay locked.
        /// </summary>
        private async Task StartImpersonationAsync(GecoUserItem impersonationUser)
        {

            try
            {
                ISRootPage.EnablePage(false);

                await impersonationService.ImpersonateIdentity(impersonationUser, true);
                await Task.Delay(700);

                ISRootPage.EnablePage(true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                ISRootPage.EnablePage(true);
            }
        }

        /// <summary>
        /// Mirrors StartImpersonationAsync: disable, remove the impersonated identity, wait 700 ms,
        /// enable, with the catch also re-enabling the page.
        /// </summary>
        private async Task StopImpersonation()
        {
            try
            {
                ISRootPage.EnablePage(false);
                await impersonationService.RemoveIdentityImpersonation(true);
                await Task.Delay(700);
                ISRootPage.EnablePage(true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                ISRootPage.EnablePage(true);
            }
        }
        #endregion

        #region Private methods: Navigations
        private async Task NavigateToFeedDetailPageAsync(FeedItem feedItem)
        {
            try
            {
                // A null item from the command parameter is ignored without navigating.
                if (feedItem != null)
                {
                    ISFeedDetailPage feedDetailPage = new ISFeedDetailPage()
                    {
                        BindingContext = new ISFeedDetailViewModel(feedItem.IdFeed)
                    };

                    await PushAsync(feedDetailPage);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Despite its name it runs synchronously; it is triggered by the profile photo popup's
        /// AccessInetProfile event.
        /// </summary>
        private void NavigateToInetProfilePageAsync()
        {
            try
            {
                var page = this.pageFactory.CreateProfilePage();
                Facades.Get<IPageService>()
                       .OpenInet(false, page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToFollowersAsync()
        {
            try
            {
                // The followers page is created once and reused, but it gets a fresh view model on
                // every visit so it reflects the current user item.
                if (isFollowersPage == null)
                {
                    isFollowersPage = new ISFollowersPage();
                }

                isFollowersPage.BindingContext = new ISFollowersViewModel(GecoUserItem);

                await PushAsync(isFollowersPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToFollowingAsync()
        {
            try
            {
                // Same reuse rule as the followers page: one page instance, a new view model each
                // time.
                if (isFollowedPage == null)
                {
                    isFollowedPage = new ISFollowedPage();
                }

                isFollowedPage.BindingContext = new ISFollowedViewModel(GecoUserItem);

                await PushAsync(isFollowedPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToChannelListAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    ISImpersonationPage page = new ISImpersonationPage()
                    {
                        BindingContext = new ISImpersonationViewModel(GecoUserItem, this.Navigation, OnImpersonationApply)
                    };

                    await PushAsync(page);

                    // IsBusy is released once the push completes, so the other busy-guarded
                    // actions are blocked only while the page is being opened.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private void OnImpersonationApply(GecoUserItem impersonationUser)
        {
            _ = StartImpersonationAsync(impersonationUser).ConfigureAwait(false);
        }
        #endregion

        #region Private methods: EventsHandlers
        private void EditProfileCommandHandler()
        {
            // Only the own user's profile can open the photo popup; for other users the command
            // does nothing.
            if (GecoUserItem.IsOwnUser)
            {
                // The popup and its view model are built once, so the AccessInetProfile handler is
                // attached only once; later opens just refresh the image and rebind.
                if (imageProfilePopupPage == null)
                {
                    this.imageProfilePopupViewModel = new ImageProfilePopupViewModel()
                    {
                        Image = GecoUserItem.Photo
                    };
                    this.imageProfilePopupViewModel.AccessInetProfile += AccessInetProfile;

                    this.imageProfilePopupPage = new ImageProfilePopupPage()
                    {
                        BindingContext = this.imageProfilePopupViewModel
                    };
                }
                else
                {
                    this.imageProfilePopupViewModel.Image = GecoUserItem.Photo;
                    this.imageProfilePopupPage.BindingContext = this.imageProfilePopupViewModel;
                }

                var popupStack = PopupNavigation.Instance.PopupStack;
                // Pushes only when the top of the popup stack is not already this popup type, so
                // repeated taps do not stack copies; an empty stack always pushes.
                if (popupStack.Count == 0 || (popupStack.Count > 0 && !(popupStack.Last() is ImageProfilePopupPage)))
                {
                    _ = Navigation.PushPopupAsync(imageProfilePopupPage, true).ConfigureAwait(false);
                }
            }
        }

        private void AccessInetProfile(object sender, EventArgs e)
        {
            NavigateToInetProfilePageAsync();
        }

        private void RefreshCommandHandler()
        {
            _ = RefreshGecoUserAsync().ConfigureAwait(false);
        }

        private void FeedCommandHandler(FeedItem feedItem)
        {
            // Feed details open only for users whose site is activated; other taps are ignored.
            if (GecoUserItem.IsSiteActivated)
            {
                _ = NavigateToFeedDetailPageAsync(feedItem).ConfigureAwait(false);
            }
        }

        private void FollowButtonCommandHandler()
        {
            _ = FollowGecoUserAsync().ConfigureAwait(false);
        }

        private void UnFollowButtonCommandHandler()
        {
            // Asks for confirmation first; the unfollow runs only through the popup's callback.
            ISPopupUtils.UnFollowUserPopup(Navigation, this.GecoUserItem, async () => await UnFollowGecoUserAsync());
        }

        private void ValidateFollowButtonCommandHandler()
        {
            _ = ValidateFriendAsync().ConfigureAwait(false);
        }

        private void LoadMoreFeedsCommandHandler()
        {
            _ = LoadMoreFeedsAsync().ConfigureAwait(false);
        }

        private void StopImpersonationCommandHandler()
        {
            _ = StopImpersonation().ConfigureAwait(false);
        }

        private void GoToFollowersCommandHandler()
        {
            _ = NavigateToFollowersAsync().ConfigureAwait(false);
        }

        private void GoToFollowingCommandHandler()
        {
            _ = NavigateToFollowingAsync().ConfigureAwait(false);
        }

        private void ShowChannelListCommandHandler()
        {
            _ = NavigateToChannelListAsync().ConfigureAwait(false);
        }
        #endregion

        #region Private methods: Feed messages
        private void SubscribeToFeedEvents()
        {
            // Removal or successful publication of a feed only sets a flag; the reload itself
            // waits for the next Initialize call.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "FEED_REMOVED", x => feedsMustBeReloaded = true, null);
            MessagingCenter.Instance.SubscribeOnThreadSafe<FeedPublishResponse>(this, "FEED_PUBLISHED_RESULT", result => { if (result.Success) { feedsMustBeReloaded = true; } }, null);
        }

        private void UnsubscribeToFeedEvents()
        {
            // Removes both subscriptions made in SubscribeToFeedEvents; the message names must
            // match those used there.
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "FEED_REMOVED");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<FeedPublishResponse>(this, "FEED_PUBLISHED_RESULT");
        }
        #endregion
    }
}
