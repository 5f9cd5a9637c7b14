/*
 * Backs the stories feed screen: it loads pages of feed items through the feed service, exposes
 * them with refresh, empty and publish-status state for binding, and turns taps into navigation to
 * detail, report, edit, profile and hashtag pages. The constructor wires the commands and
 * subscribes to seven MessagingCenter messages, and Dispose removes those same subscriptions. All
 * feed data lives in FeedPageItem: a first load replaces it, load-more appends to it, and the
 * message handlers change its FeedItems in place by removing, reinserting or prepending items.
 * After such a change the affected item is fetched again once TaskUtils.WaitForServerUpdatesData
 * completes, and Reload is called on that same object.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Utils;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISFeedPageViewModel : ISBaseViewModel, IDisposable
    {
        //DEPENDENCY SERVICES
        private readonly IFeedService feedService = DependencyService.Get<IFeedService>();
        private readonly IPublishService publishService = DependencyService.Get<IPublishService>();
        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();
        
        //PAGES
        private ISFeedReportPage reportPage;
        private ISFeedEditPage editPage;
        private ISProfilePage profilePage;
        private ISHashtagPage hashtagPage;

        //INTERNAL USE
        private bool invalidateCache;
        /// <summary>
        /// Re-entrancy guard for LoadMoreFeedsAsync, so that repeated end-of-list triggers don't
        /// request the same cursor twice.
        /// </summary>
        private bool isLoadingMore;
        /// <summary>
        /// Message name sent with an empty string payload by OnPublishedFeedAsync and
        /// FeedRefreshHandlerAysnc.
        /// </summary>
        public const string SCROLL_TOP = "SCROLL_TOP";

        #region Properties
        private bool isRefreshing = false;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        /// <summary>
        /// Recomputed after every load or list change as true when FeedPageItem, its FeedItems, or
        /// the item count is null or zero.
        /// </summary>
        private bool isFeedPageItemEmpty;
        public bool IsFeedPageItemEmpty
        {
            get { return isFeedPageItemEmpty; }
            set { SetProperty(ref isFeedPageItemEmpty, value); }
        }
        
        private FeedPageItem feedPageItem;
        public FeedPageItem FeedPageItem
        {
            get { return feedPageItem; }
            set { SetProperty(ref feedPageItem, value); }
        }

        /// <summary>
        /// Read by FeedCommandHandler and ImageLikeFeedCommandHandler. Inside this class it is
        /// assigned only when delete is chosen in the options sheet; otherwise it holds whatever
        /// the public setter last received.
        /// </summary>
        private FeedItem feedItemSelected;
        public FeedItem FeedItemSelected
        {
            get { return feedItemSelected; }
            set { SetProperty(ref feedItemSelected, value); }
        }

        private bool publishLabelVisible = false;
        public bool PublishLabelVisible
        {
            get { return publishLabelVisible; }
            set { SetProperty(ref publishLabelVisible, value); }
        }

        private string publishLabelText;
        public string PublishLabelText
        {
            get { return publishLabelText; }
            set { SetProperty(ref publishLabelText, value); }
        }

        private Color publishLabelTextColor = Color.Black;
        public Color PublishLabelTextColor
        {
            get { return publishLabelTextColor; }
            set { SetProperty(ref publishLabelTextColor, value); }
        }

        private GecoUserItem gecoUserItem;
        public GecoUserItem GecoUserItem
        {
            get { return gecoUserItem; }
            set { SetProperty(ref gecoUserItem, value); }
        }

        /// <summary>
        /// A separate instance from GecoUserItem, so that its theme-dependent Photo can be set
        /// without touching GecoUserItem.
        /// </summary>
        private GecoUserItem menuGecoUserItem;
        public GecoUserItem MenuGecoUserItem
        {
            get { return menuGecoUserItem; }
            set { SetProperty(ref menuGecoUserItem, value); }
        }

        /// <summary>
        /// Reads and writes the same gecoUserItem field as GecoUserItem, so both properties always
        /// hold the same object.
        /// </summary>
        public GecoUserItem UserItem
        {
            get { return gecoUserItem; }
            set { SetProperty(ref gecoUserItem, value); }
        }
        #endregion

        #region Commands
        public ICommand FeedCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand OptionsCommand { get; }
        public ICommand UserCommand { get; }
        public ICommand ImageLikeFeedCommand { get; }
        public ICommand LikeFeedCommand { get; }
        public ICommand CommentsFeedCommand { get; }
        public ICommand LinkClickCommand { get; }
        public ICommand LoadMoreFeedsCommand { get; }
        public ICommand AvatarClickCommand { get; }
        public ICommand HashtagClickCommand { get; }
        public ICommand OnScrollEndedCommand { get; }
        #endregion

        #region CONSTRUCTOR
        public ISFeedPageViewModel()
        {
            FeedCommand = new Command(FeedCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            OptionsCommand = new Command<FeedItem>(OptionsCommandHandler);
            UserCommand = new Command<FeedItem>(UserCommandHandler);
            ImageLikeFeedCommand = new Command(ImageLikeFeedCommandHandler);
            LikeFeedCommand = new Command<FeedItem>(LikeFeedCommandHandler);
            CommentsFeedCommand = new Command<FeedItem>(CommentsFeedCommandHandler);
            LinkClickCommand = new Command<ClickableWord>(LinkClickCommandHandler);
            LoadMoreFeedsCommand = new Command(LoadMoreFeedsCommandHandler);
            AvatarClickCommand = new Command<FeedItem>(AvatarClickCommandHandler);
            HashtagClickCommand = new Command<TagItem>(HashtagClickCommandHandler);
            OnScrollEndedCommand = new Command<ScrollableFlowListView>(OnScrollEndedCommandHandler);

            // Starts false so that the empty state isn't shown before the first load has finished.
            IsFeedPageItemEmpty = false;
            SubscribeToFeedEvents();
            // Sets the shared site header value to this module's value on every construction.
            Comun.Utils.SiteHeadersGlobals.CurrentSiteValue = Comun.Utils.SiteHeadersGlobals.InstoriesValue;
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Fetches only while FeedPageItem is still null, so later calls keep the loaded list. The
        /// load is started without awaiting, and GetFeedsAsync handles its own errors.
        /// </summary>
        public void Init()
        {
            if (FeedPageItem == null)
            {
                GetFeedsAsync(true).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Always requests the first page (a request with no cursor) and replaces FeedPageItem as a
        /// whole. If the call throws, the previous FeedPageItem stays in place and the exception is
        /// only logged.
        /// </summary>
        public async Task GetFeedsAsync(bool showRefreshing = false)
        {
            try
            {
                if (showRefreshing)
                {
                    IsRefreshing = true;
                }

                FeedPage feedPage = await feedService.GetFeedPageAsync(new FeedsRequest(), invalidateCache);
                FeedPageItem = new FeedPageItem(feedPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);

            }
            finally
            {
                // Clears the spinner even when showRefreshing was false, and recomputes the empty
                // flag from whatever FeedPageItem now holds.
                IsRefreshing = false;
                IsFeedPageItemEmpty = FeedPageItem == null || FeedPageItem.FeedItems == null || FeedPageItem.FeedItems.Count == 0;
            }
        }
        #endregion

        #region PRIVATE METHODS - public versions to avoid added event loop
        private async Task RefreshFeedsAsync()
        {
            // Set before reloading so this request, and all later ones, pass true to the services.
            invalidateCache = true;
            // Hides the empty view while the reload is in progress; GetFeedsAsync sets the flag
            // again in its finally block.
            IsFeedPageItemEmpty = false;
            await GetFeedsAsync(true);
        }

        private async Task LoadMoreFeedsAsync()
        {
            if (isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            try
            {
                // Nothing is fetched once HasNextPage is false, so reaching the end of the list is
                // a no-op.
                if (FeedPageItem != null && FeedPageItem.HasNextPage)
                {
                    // Captures the current instance, so the page is appended to the FeedPageItem
                    // whose cursor was used. If a refresh replaces the property while the request
                    // is in flight, the results go to the older instance.
                    FeedPageItem feedPageItem = FeedPageItem;
                    var feedPage = await feedService.GetFeedPageAsync(new FeedsRequest(FeedPageItem.NextCursor), invalidateCache);
                    feedPageItem.Add(feedPage);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                isLoadingMore = false;
                IsFeedPageItemEmpty = FeedPageItem == null || FeedPageItem.FeedItems == null || FeedPageItem.FeedItems.Count == 0;
            }
        }

        /// <summary>
        /// Takes the own user from the service facade synchronously, then fetches the full profile
        /// on the main thread. Failures are logged, and both user properties keep their previous
        /// values.
        /// </summary>
        public void ReloadUserData()
        {
            var args = new
            {
                GecoUser = Comun.Utils.Facades.Get<Services.IInStoriesUserService>().OwnUser
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    GecoUser gecoUser = await gecoUserService.GetGecoUserAsync(new GecoUserRequest(args.GecoUser.Id), invalidateCache);
                    GecoUserItem = new GecoUserItem(gecoUser);
                    // Built from the same GecoUser as GecoUserItem, but as a separate object, so
                    // the Photo override below doesn't change GecoUserItem.
                    MenuGecoUserItem = new GecoUserItem(gecoUser);
                    // Only OSAppTheme.Light gets the dark icon; Dark and Unspecified both get the
                    // white icon.
                    MenuGecoUserItem.Photo = (Application.Current.RequestedTheme == OSAppTheme.Light) ? "ic_profile_full.png" : "ic_profile_full_white.png";
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
            });
        }

        private async Task OpenOptionsDialogAsync(FeedItem feedItem)
        {
            try
            {
                string result;
                string title = null;
                string cancel = null;

                // Android shows a title and no cancel button; every other platform shows a cancel
                // button and no title.
                if (Device.RuntimePlatform == Device.Android)
                {
                    title = TextResources.is_feed_select_option; 
                    cancel = null;
                }
                else
                {
                    title = null;
                    cancel = TextResources.cancel;
                }

                // Owners get report, edit and delete options, while everyone else gets report
                // only.
                if (feedItem.IsOwner)
                {
                    result = await AlertUtils.DisplayActionSheet(title, cancel, null, TextResources.is_feed_report, TextResources.is_feed_edit, TextResources.is_feed_delete);
                }
                else
                {
                    result = await AlertUtils.DisplayActionSheet(title, cancel, null, TextResources.is_feed_report);
                }

                // The chosen option is matched by its localized text. Cancel or dismissing the
                // sheet matches none of the three branches, so nothing happens.
                if (result == TextResources.is_feed_report)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToFeedReportPageAsync(feedItem);
                    });
                }
                if (result == TextResources.is_feed_edit)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToFeedEditPageAsync(feedItem);
                    });
                }
                if (result == TextResources.is_feed_delete)
                {
                    FeedItemSelected = feedItem;
                    // Removal waits for the confirmation popup's callback. That callback reads
                    // FeedItemSelected when it runs and starts FeedItemRemoveAsync without
                    // awaiting it.
                    ISPopupUtils.RemoveFeedPopup(Navigation, () => { _ = FeedItemRemoveAsync(FeedItemSelected); });
                }
            }
            catch(Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Does not touch the list directly. On success it broadcasts FEED_REMOVED, which this
        /// instance receives in FeedRemovedHandler, and that handler removes the row.
        /// </summary>
        private async Task FeedItemRemoveAsync(FeedItem feedItem)
        {
            try
            {
                if (await publishService.RemovePublishAsync(new RemovePublishRequest(feedItem.IdFeed)))
                {
                    MessagingCenter.Instance.Send<string>(feedItem.IdFeed, "FEED_REMOVED");
                }
            }
            catch(Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task SendLikeAsync(FeedItem feedItem)
        {
            try
            {
                if (feedItem == null) return;

                // Toggles the like before calling the server, so the UI changes at once; the catch
                // block toggles it back if the request throws.
                feedItem.ChangeLike();

                await feedService.SendLikeFeedAsync(new LikeFeedRequest(feedItem.IdFeed));

                string page = "/instories/newsfeed" + "/" + feedItem.TitleContent;
                var customDimension = new System.Collections.Generic.List<Brarovo.Solrivik.Comun.Services.Dimension>{
                        new Brarovo.Solrivik.Comun.Services.Dimension("&cd9", feedItem?.IdFeed)
                };
                // IsLike is read after the toggle, so the analytics event reflects the new state:
                // an item that was not liked sends a like event.
                if (feedItem.IsLike)
                {
                    Services.InStoriesGoogleAnalyticsService.SetAnalyticsEventLike(page, feedItem?.TitleContent, customDimension);
                }
                else
                {
                    Services.InStoriesGoogleAnalyticsService.SetAnalyticsEventUnlike(page, feedItem?.TitleContent, customDimension);
                }
            }
            catch (Exception e)
            {
                feedItem.ChangeLike();
                log.WriteLine(e);
            }
        }
        #endregion

        #region NAVIGATION METHODS
        /// <summary>
        /// The report page is created once and reused. Later calls only swap the FeedItem on its
        /// existing binding context.
        /// </summary>
        private async Task NavigateToFeedReportPageAsync(FeedItem feedItem)
        {
            try
            {
                if (reportPage == null)
                {
                    reportPage = new ISFeedReportPage()
                    {
                        BindingContext = new ISFeedReportViewModel(feedItem)
                    };
                }
                else
                {
                    reportPage.BindingContext.FeedItem = feedItem;
                }

                await PushAsync(reportPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task NavigateToFeedEditPageAsync(FeedItem feedItem)
        {
            try
            {
                // The edit page is rebuilt on every call, so no state from a previous edit carries
                // over.
                editPage = new ISFeedEditPage()
                {
                    BindingContext = new ISFeedEditViewModel(feedItem)
                };

                await PushAsync(editPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task NavigateToFeedDetailPageAsync(FeedItem feedItem, bool openCommentEntry = false)
        {
            try
            {
                ISFeedDetailViewModel viewModel = new ISFeedDetailViewModel(feedItem, openCommentEntry);

                // The detail view model receives this FeedPageItem reference, so it works on the
                // same item collection as the feed.
                viewModel.FeedPageItem = FeedPageItem;
                ISFeedDetailPage feedDetailPage = new ISFeedDetailPage
                {
                    BindingContext = viewModel
                };

                await PushAsync(feedDetailPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task NavigateToProfilePageAsync(GecoUserItem gecoUserItem)
        {
            try
            {
                // IsBusy prevents a second tap from starting another profile navigation while one
                // is in progress. It is reset on both branches and in the catch block.
                if (!IsBusy)
                {
                    IsBusy = true;
                    // Only site-activated users are refetched, always with the cache bypassed, and
                    // shown. Others get the no-account popup instead.
                    if (gecoUserItem.IsSiteActivated)
                    {
                        var gecoUserBackend = await DependencyService.Get<IGecoUserService>().GetGecoUserAsync(new GecoUserRequest(gecoUserItem.IdGecoUser), true);
                        if (gecoUserItem != null && gecoUserBackend != null)
                        {
                            gecoUserItem.Reload(gecoUserBackend);
                        }

                        // The profile page instance is reused, but it gets a new view model on
                        // every call.
                        if (profilePage == null)
                        {
                            profilePage = new ISProfilePage
                            {
                                BindingContext = new ISProfileViewModel(gecoUserItem, false)
                            };
                        }
                        else
                        {
                            profilePage.BindingContext = new ISProfileViewModel(gecoUserItem, false);
                        }

                        await PushAsync(profilePage);
                    }
                    else
                    {
                        ISPopupUtils.UserNoAccountPopup(Navigation);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// The hashtag page is created once and reused, with a new view model each time.
        /// </summary>
        private async Task NavigateToHashtagPageAsync(TagItem tagItem)
        {
            try
            {
                if (hashtagPage == null)
                {
                    hashtagPage = new ISHashtagPage();
                }
                hashtagPage.BindingContext = new ISHashtagViewModel(tagItem);

                await PushAsync(hashtagPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
        #endregion

        #region COMMAND HANDLERS
        /// <summary>
        /// Each command handler starts its async method without awaiting it. Those methods catch
        /// and log their own exceptions.
        /// </summary>
        public void FeedCommandHandler()
        {
            NavigateToFeedDetailPageAsync(feedItemSelected).ConfigureAwait(false);
        }

        private void UserCommandHandler(FeedItem feedItem)
        {
            // Opens the profile of the item's Author.
            NavigateToProfilePageAsync(feedItem.Author).ConfigureAwait(false);
        }

        private void RefreshCommandHandler()
        {
            RefreshFeedsAsync().ConfigureAwait(false);
        }

        private void OptionsCommandHandler(FeedItem feedItem)
        {
            OpenOptionsDialogAsync(feedItem).ConfigureAwait(false);
        }

        private void LikeFeedCommandHandler(FeedItem feedItem)
        {
            SendLikeAsync(feedItem).ConfigureAwait(false);
        }

        private void CommentsFeedCommandHandler(FeedItem feedItem)
        {
            NavigateToFeedDetailPageAsync(feedItem, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Tapping the image can only add a like: an item that is already liked is left unchanged.
        /// </summary>
        public void ImageLikeFeedCommandHandler()
        {
            if (feedItemSelected != null && !feedItemSelected.IsLike)
            {
                SendLikeAsync(feedItemSelected).ConfigureAwait(false);
            }
        }

        private void LinkClickCommandHandler(ClickableWord word)
        {
            if (word == null) return;

            // A word that resolves to a user takes precedence over one that resolves to a tag.
            if (word.GetGecoUserItem() != null)
            {
                NavigateToProfilePageAsync(word.GetGecoUserItem()).ConfigureAwait(false);
            }
            else if (word.GetTagItem() != null)
            {
                NavigateToHashtagPageAsync(word.GetTagItem()).ConfigureAwait(false);
            }
        }

        private void LoadMoreFeedsCommandHandler()
        {
            LoadMoreFeedsAsync().ConfigureAwait(false);
        }

        private void AvatarClickCommandHandler(FeedItem item)
        {
            if (item == null)
            {
                return;
            }

            // Items that show a hashtag in their title open that hashtag's page (FirstTag), and
            // all other items open the author's profile.
            if (item.ShowHashtagInTitle)
            {
                NavigateToHashtagPageAsync(item.FirstTag).ConfigureAwait(false);
            }
            else
            {
                NavigateToProfilePageAsync(item.Author).ConfigureAwait(false);
            }
        }

        private void HashtagClickCommandHandler(TagItem tag)
        {
            if (tag == null)
            {
                return;
            }

            NavigateToHashtagPageAsync(tag).ConfigureAwait(false);
        }

        public void OnScrollEndedCommandHandler(ScrollableFlowListView sender)
        {
            // Uses reflection to check whether the sender's runtime type has a TemplatedItems
            // property, and returns early if it doesn't.
            var hasTemmplatedItems = sender.GetType().GetRuntimeProperties().FirstOrDefault(info => info.Name == "TemplatedItems");
            if (hasTemmplatedItems == null)
            {
                return;
            }

            try
            {
                // Acts only when the list view is bound to this feed's own FeedItems collection
                // instance, not to a different list.
                if (feedPageItem != null && sender != null && sender.FlowItemsSource == feedPageItem.FeedItems)
                {
                    var feedItems = feedPageItem.FeedItems;
                    if (feedItems != null && feedItems.Any())
                    {
                        // Bounds check on the first visible index. For example, with 10 items,
                        // position 3 sends the id of the item at index 3, while position 10 sends
                        // nothing.
                        if (sender.CurrentFirstVisibleElementPosition < feedItems.Count)
                        {
                            var feedItem = feedItems[sender.CurrentFirstVisibleElementPosition];
                            if (feedItem != null)
                            {
                                MessagingCenter.Instance.Send<string>(feedItem.IdFeed, "MESSAGING_CENTER_INSTORIES_START_VIDEO");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// Each subscription is paired with an unsubscribe using the same payload type and message
        /// name. Adding a message here without adding it below would leave it subscribed after
        /// Dispose.
        /// </summary>
        private void SubscribeToFeedEvents()
        {
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "FEED_REMOVED", FeedRemovedHandler);
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "FEED_PUBLISHING", FeedPublishingHandler);
            MessagingCenter.Instance.SubscribeOnThreadSafe<FeedPublishResponse>(this, "FEED_PUBLISHED_RESULT", FeedPublishedHandler);
            MessagingCenter.Instance.SubscribeOnThreadSafe<Exception>(this, "FEED_PUBLISHING_FAILED", FeedPublishingFailedHandler);
            MessagingCenter.Instance.SubscribeOnThreadSafe<FeedPublishResponse>(this, "FEED_EDITED_RESULT", FeedEditedHandler);
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "FEED_REFRESH", FeedRefreshHandler);
            MessagingCenter.Instance.SubscribeOnThreadSafe<FeedItem>(this, "FEED_REFRESH_FIRST_COMMENT", FeedItemRefreshHandler);
        }
        private void UnsubscribeToFeedEvents()
        {
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "FEED_REMOVED");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "FEED_PUBLISHING");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<FeedPublishResponse>(this, "FEED_PUBLISHED_RESULT");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<Exception>(this, "FEED_PUBLISHING_FAILED");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<FeedPublishResponse>(this, "FEED_EDITED_RESULT");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "FEED_REFRESH");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<FeedItem>(this, "FEED_REFRESH_FIRST_COMMENT");
        }

        /// <summary>
        /// Removes only the first item with a matching id. The empty flag is recomputed only when
        /// something was actually removed.
        /// </summary>
        private void FeedRemovedHandler(string idFeed)
        {
            var feed = FeedPageItem.FeedItems.FirstOrDefault(f => string.Equals(f.IdFeed, idFeed));
            if (feed != null)
            {
                FeedPageItem.FeedItems.Remove(feed);
                IsFeedPageItemEmpty = FeedPageItem == null || FeedPageItem.FeedItems == null || FeedPageItem.FeedItems.Count == 0;
            }
        }

        /// <summary>
        /// Shows the publishing status label in black with the in-progress text.
        /// </summary>
        private void FeedPublishingHandler(string sender)
        {
            PublishLabelText = TextResources.is_feed_publish_label_text_publishing;
            PublishLabelTextColor = Color.Black;
            PublishLabelVisible = true;
        }
        private void FeedPublishedHandler(FeedPublishResponse feedPublishResponse)
        {
            // A successful publish is added to the feed. A failed one hides the label and shows
            // the popup only when it contains forbidden words; any other failure leaves the label
            // as it was.
            if (feedPublishResponse.Success)
            {
                OnPublishedFeedAsync(feedPublishResponse.Feed).ConfigureAwait(false);
                return;
            }

            if (feedPublishResponse.ContainsForbiddenWords)
            {
                PublishLabelVisible = false;
                ShowForbiddenWordsPopupAsync().ConfigureAwait(false);
            }
        }

        private void FeedPublishingFailedHandler(Exception exception)
        {
            // A TimeoutException gets its own message, and any other exception gets the generic
            // failure text.
            if (exception is TimeoutException)
            {
                PublishLabelText = TextResources.is_feed_publish_label_text_publishing_failed_timeout;
            }
            else
            {
                PublishLabelText = TextResources.is_feed_publish_label_text_publishing_failed;
            }

            PublishLabelTextColor = Color.Black;
            PublishLabelVisible = true;
        }

        private void FeedEditedHandler(FeedPublishResponse publishResponse)
        {
            if (publishResponse.Success)
            {
                // OnEditedFeedAsync runs synchronously despite its name; only its trailing reload
                // is left unawaited.
                OnEditedFeedAsync(publishResponse);
                return;
            }

            if (publishResponse.ContainsForbiddenWords)
            {
                ShowForbiddenWordsPopupAsync().ConfigureAwait(false);
            }
        }

        private void FeedItemRefreshHandler(FeedItem feedItem)
        {
            // Looks up the instance already in the list by id, and works on that instance rather
            // than on the message payload.
            var result = FeedPageItem.FeedItems.FirstOrDefault(f => String.Equals(f.IdFeed, feedItem.IdFeed));
            if (result != null)
            {
                var indexFeed = FeedPageItem.FeedItems.IndexOf(result);
                FeedPageItem.IndexiOSHackVisibility = indexFeed;

                // Removing and reinserting the same object at the same index makes the collection
                // report a change at that position. For example, an item at index 4 goes back to
                // index 4, with IndexiOSHackVisibility set to 4 beforehand.
                FeedPageItem.FeedItems.Remove(result);
                FeedPageItem.FeedItems.Insert(indexFeed, result);
                WaitAndReloadFeedAsync(result).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reloads the listed item from the response feed, leaving its clickable words as they are.
        /// It then reinserts the item at the same index, setting IndexiOSHackVisibility after the
        /// reinsert, and refetches it from the server.
        /// </summary>
        private void OnEditedFeedAsync(FeedPublishResponse publishResponse)
        {
            Feed feed = publishResponse.Feed;
            var result = FeedPageItem.FeedItems.FirstOrDefault(f => String.Equals(f.IdFeed, feed.Id));
            if (result != null)
            {
                result.ReloadExceptClickableWords(feed);

                var indexFeed = FeedPageItem.FeedItems.IndexOf(result);
                FeedPageItem.FeedItems.Remove(result);
                FeedPageItem.FeedItems.Insert(indexFeed, result);
                FeedPageItem.IndexiOSHackVisibility = indexFeed;
                WaitAndReloadFeedAsync(result).ConfigureAwait(false);
            }
        }

        private async Task OnPublishedFeedAsync(Feed feedPublished)
        {
            FeedItem result = new FeedItem(feedPublished);

            // The label is hidden and the publish event is logged for every successful publish.
            // The item is added to the top of the list only when the current user owns it.
            PublishLabelVisible = false;
            string page = "/instories/newsfeed" + "/" + result.TitleContent;
            var customDimension = new System.Collections.Generic.List<Brarovo.Solrivik.Comun.Services.Dimension>{
                        new Brarovo.Solrivik.Comun.Services.Dimension("&cd9", result?.IdFeed)
            };
            Services.InStoriesGoogleAnalyticsService.SetAnalyticsEventPublish(page, result.TitleContent, customDimension);

            if (result.IsOwner)
            {
                FeedPageItem.FeedItems.Insert(0, result);
                IsFeedPageItemEmpty = FeedPageItem == null || FeedPageItem.FeedItems == null || FeedPageItem.FeedItems.Count == 0;

                // Delay 200ms to ensure the UI has enough time to update and Scroll to Top
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(200);
                    MessagingCenter.Instance.Send<string>(string.Empty, SCROLL_TOP);
                });
                await WaitAndReloadFeedAsync(result).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Waits for TaskUtils.WaitForServerUpdatesData, then fetches the feed by id and reloads
        /// the given object in place, so the row already bound to it updates. On failure the item
        /// keeps its current data.
        /// </summary>
        private async Task WaitAndReloadFeedAsync(FeedItem feedItem)
        {
            try
            {
                await TaskUtils.WaitForServerUpdatesData();

                FeedItem feedItemToReload = feedItem;
                Feed feedOfBackend = await feedService.GetFeedAsync(new FeedDetailRequest(feedItem.IdFeed));
                feedItemToReload.Reload(feedOfBackend);
            }
            catch(Exception e)
            {
                log.WriteLine(e);
            }

        }

        /// <summary>
        /// Shows an error popup for content rejected because of forbidden words.
        /// </summary>
        private async Task ShowForbiddenWordsPopupAsync()
        {
            await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.is_popup_forbidden_words_error, TypePopupEnum.ERROR);
        }

        private void FeedRefreshHandler(string sender)
        {
            FeedRefreshHandlerAysnc().ConfigureAwait(false);
        }

        /// <summary>
        /// Asks for a scroll to the top first, then waits for server updates before refreshing. The
        /// refresh also sets invalidateCache, so the reload bypasses the cache.
        /// </summary>
        private async Task FeedRefreshHandlerAysnc()
        {
            MessagingCenter.Instance.Send<string>(string.Empty, SCROLL_TOP);
            await TaskUtils.WaitForServerUpdatesData();
            RefreshCommandHandler();
        }

        /// <summary>
        /// Only removes the message subscriptions. The cached report, profile and hashtag pages are
        /// kept.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeToFeedEvents();
        }
        #endregion
    }
}
