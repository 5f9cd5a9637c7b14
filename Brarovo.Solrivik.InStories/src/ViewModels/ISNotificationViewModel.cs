/*
 * Keeps two paged notification lists for the own user, one from a default request and one from a
 * request filtered to ValidateFollow notifications, plus the commands a page binds to act on them.
 * RefreshAsync resets both requests and rebuilds both collections. LoadMoreAsync appends the next
 * page only to the list of the selected tab. Opening, answering and dismissing each act on a
 * single item. The two requests, their last-page flags and IsBusy are shared state: IsBusy keeps
 * load-more, open and answer from overlapping, while refresh sets only IsRefreshing. ShowBadge is
 * recomputed from the requests list after each change to read state or membership.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// The notifications of the own user: the "all" tab and the "requests" tab (follow requests
    /// waiting for the user's acceptance).
    /// </summary>
    public class ISNotificationViewModel : ISBaseViewModel
    {
        /// <summary>
        /// Services are resolved from DependencyService once, when the view model is constructed.
        /// </summary>
        private readonly INotificationService notificationService = DependencyService.Get<INotificationService>();
        private readonly IFollowService followService = DependencyService.Get<IFollowService>();
        private readonly IFriendsService friendsService = DependencyService.Get<IFriendsService>();
        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();

        /// <summary>
        /// Each request carries its own paging position, moved by Reset and IncrementPage; its
        /// Count is compared with each reply's size to detect the last page.
        /// </summary>
        private NotificationsRequest allRequest = new NotificationsRequest();
        private NotificationsRequest followRequest = new NotificationsRequest(false, NotificationType.ValidateFollow);
        /// <summary>
        /// Set when a reply holds fewer items than the request's Count; once true, LoadMoreAsync
        /// skips that tab until the next refresh clears it.
        /// </summary>
        private bool allLastPage;
        private bool followLastPage;
        private bool hasBeenInitialized;

        #region Properties
        private ObservableCollection<NotificationItem> allNotificationItems;
        private ObservableCollection<NotificationItem> followNotificationItems;
        private bool isAllTabSelected = true;
        private bool isRefreshing;
        private bool showBadge;

        public ObservableCollection<NotificationItem> AllNotificationItems
        {
            get => allNotificationItems;
            set => SetProperty(ref allNotificationItems, value);
        }

        public ObservableCollection<NotificationItem> FollowNotificationItems
        {
            get => followNotificationItems;
            set => SetProperty(ref followNotificationItems, value);
        }

        public bool IsAllTabSelected
        {
            get => isAllTabSelected;
            set => SetProperty(ref isAllTabSelected, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        /// <summary>
        /// A red dot on the requests tab while there are requests not read yet.
        /// </summary>
        public bool ShowBadge
        {
            get => showBadge;
            set => SetProperty(ref showBadge, value);
        }
        #endregion

        #region Commands
        public ICommand OnTabAllTappedCommand { get; }
        public ICommand OnTabRequestsTappedCommand { get; }
        public ICommand LoadMoreNotificationsCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand NotificationTappedCommand { get; }
        public ICommand FollowCommand { get; }
        public ICommand DismissNotificationCommand { get; }
        #endregion

        public ISNotificationViewModel()
        {
            OnTabAllTappedCommand = new Command(() => IsAllTabSelected = true);
            OnTabRequestsTappedCommand = new Command(() => IsAllTabSelected = false);
            // The commands start their task without awaiting it; each method catches and logs its
            // own exceptions.
            LoadMoreNotificationsCommand = new Command(() => LoadMoreAsync().ConfigureAwait(false));
            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            NotificationTappedCommand = new Command<object>(item => OpenNotificationAsync(item as NotificationItem).ConfigureAwait(false));
            FollowCommand = new Command<NotificationItem>(item => AnswerFollowAsync(item).ConfigureAwait(false));
            DismissNotificationCommand = new Command<NotificationItem>(item => DismissAsync(item).ConfigureAwait(false));
        }

        public void Initialize()
        {
            if (!hasBeenInitialized)
            {
                RefreshAsync().ConfigureAwait(false);
            }
        }

        private async Task RefreshAsync()
        {
            try
            {
                IsRefreshing = true;
                // Both requests are reset first so that a refresh starts again from the first page
                // instead of continuing the earlier paging.
                allRequest.Reset();
                followRequest.Reset();

                var all = await notificationService.GetNotificationsAsync(allRequest);
                var follows = await notificationService.GetNotificationsAsync(followRequest);

                // A null reply becomes an empty list. The collections are replaced, not cleared,
                // so items appended by earlier load-more calls are dropped.
                AllNotificationItems = new ObservableCollection<NotificationItem>((all ?? new Notification[0]).Select(n => new NotificationItem(n)));
                FollowNotificationItems = new ObservableCollection<NotificationItem>((follows ?? new Notification[0]).Select(n => new NotificationItem(n)));
                // For example, with a Count of 20 a reply of 7 items marks the last page, a reply
                // of 20 allows another load-more, and a null reply counts as 0.
                allLastPage = (all?.Count ?? 0) < allRequest.Count;
                followLastPage = (follows?.Count ?? 0) < followRequest.Count;
                // The badge looks only at the requests tab, so unread items in the all tab never
                // show it.
                ShowBadge = FollowNotificationItems.Any(n => !n.Read);
                // Set only after both fetches succeed, so a failed first refresh leaves Initialize
                // free to try again.
                hasBeenInitialized = true;
            }
            catch (Exception ex)
            {
                // On failure the collections keep whatever they held before.
                log.WriteLine(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        private async Task LoadMoreAsync()
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;
                // Only the visible tab is paged; a null collection means no refresh has completed,
                // so there is nothing to append to.
                if (IsAllTabSelected && !allLastPage && AllNotificationItems != null)
                {
                    allRequest.IncrementPage();
                    var more = await notificationService.GetNotificationsAsync(allRequest);
                    foreach (var notification in more ?? new Notification[0])
                    {
                        AllNotificationItems.Add(new NotificationItem(notification));
                    }
                    // Uses the same rule as the refresh: a short or null reply ends paging for
                    // this tab.
                    allLastPage = (more?.Count ?? 0) < allRequest.Count;
                }
                else if (!IsAllTabSelected && !followLastPage && FollowNotificationItems != null)
                {
                    followRequest.IncrementPage();
                    var more = await notificationService.GetNotificationsAsync(followRequest);
                    foreach (var notification in more ?? new Notification[0])
                    {
                        FollowNotificationItems.Add(new NotificationItem(notification));
                    }
                    followLastPage = (more?.Count ?? 0) < followRequest.Count;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Marks the notification as read, then opens its publication, or the profile of whoever
        /// follows the user.
        /// </summary>
        private async Task OpenNotificationAsync(NotificationItem item)
        {
            try
            {
                if (item == null || IsBusy)
                    return;

                // A tap while the item shows its delete button only hides the button and does
                // nothing else.
                if (item.ShowDeleteButton)
                {
                    item.ShowDeleteButton = false;
                    return;
                }

                IsBusy = true;
                if (!item.Read)
                {
                    // The server is told first; if this call throws, the item stays unread locally
                    // and no page is opened.
                    await notificationService.MarkAsReadNotification(new MarkAsReadNotificationRequest(item.IdNotification));
                    item.Read = true;
                    // The comparison with true turns a null collection into false.
                    ShowBadge = FollowNotificationItems?.Any(n => !n.Read) == true;
                }

                // A publication takes precedence over an author when the item has both.
                if (item.FeedItem != null)
                {
                    await PushAsync(new ISFeedDetailPage { BindingContext = new ISFeedDetailViewModel(item.FeedItem.IdFeed) });
                }
                else if (item.Author != null)
                {
                    // The author is refreshed with the user fetched from the service before the
                    // profile page gets it.
                    var gecoUser = await gecoUserService.GetGecoUserAsync(new GecoUserRequest(item.Author.IdGecoUser), true);
                    item.Author.Reload(gecoUser);
                    await PushAsync(new ISProfilePage { BindingContext = new ISProfileViewModel(item.Author, false) });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Accepts a follow request, or follows back who follows the user.
        /// </summary>
        private async Task AnswerFollowAsync(NotificationItem item)
        {
            try
            {
                // Items without a FollowItem are ignored, including follow-back items that carry
                // only an Author.
                if (item?.FollowItem == null || IsBusy)
                    return;

                IsBusy = true;
                if (item.IsValidateButton)
                {
                    var follow = await friendsService.ValidateFriendAsync(new ValidateFriendRequest(item.FollowItem.IdFollow));
                    // The follow is updated and marked validated only when the service returns
                    // one.
                    if (follow != null)
                    {
                        item.FollowItem.Reload(follow);
                        item.FollowItem.IsValidated = true;
                    }
                }
                else if (item.IsFollowButton)
                {
                    // The author is marked as requested locally before the server call, so a
                    // failing call still leaves that local state.
                    item.Author.FollowingRequestSent();
                    await followService.FollowAsync(new FollowRequest(item.Author.IdGecoUser));
                }
                // Runs after either branch, also when neither flag is set or validation returned
                // no follow.
                item.FollowAnswered();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task DismissAsync(NotificationItem item)
        {
            try
            {
                // Unlike the other actions, dismissing does not check or set IsBusy.
                if (item == null)
                    return;

                // Items are removed only after the server confirms. Each list holds its own
                // wrapper objects, so the match is by IdNotification, not by reference.
                if (await notificationService.RemoveNotificationAsync(new RemoveNotificationRequest(item.IdNotification)))
                {
                    // When no item matches, FirstOrDefault gives null and Remove returns false
                    // without changing the list.
                    AllNotificationItems?.Remove(AllNotificationItems.FirstOrDefault(n => n.IdNotification == item.IdNotification));
                    FollowNotificationItems?.Remove(FollowNotificationItems.FirstOrDefault(n => n.IdNotification == item.IdNotification));
                    ShowBadge = FollowNotificationItems?.Any(n => !n.Read) == true;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
