/*
 * Backs a hashtag screen: it fetches a tag's details and a paged feed of its posts, refreshes
 * both, appends further pages, opens a post, and follows or unfollows the tag. A tag that arrives
 * with an id loads its details and feed side by side. A tag known only by name, or lacking an id,
 * loads its details first and builds the feed request from the id they return. The feed request
 * and the invalidateCache flag are shared by every load. Follow changes also broadcast a feed
 * refresh message.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Pages;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISHashtagViewModel : ISBaseViewModel
    {
        /// <summary>
        /// Resolved through Xamarin.Forms DependencyService when the instance is built.
        /// </summary>
        readonly IHashtagService hashtagService = DependencyService.Get<IHashtagService>();
        readonly IFeedService feedService = DependencyService.Get<IFeedService>();
        readonly IFollowTagService followTagService = DependencyService.Get<IFollowTagService>();
        /// <summary>
        /// Stays null until a tag id is known, and every feed load reads it; Reset returns it to
        /// the first page and NextPage advances it with a cursor.
        /// </summary>
        FeedsFromTextRequest feedsFromHashtagRequest;
        HashTagRequest hashTagRequest;
        /// <summary>
        /// Only a refresh sets this, and nothing shown sets it back, so every later feed request
        /// from this instance passes true.
        /// </summary>
        bool invalidateCache;
        /// <summary>
        /// Lets a load-more command that fires again while a page is still being fetched return at
        /// once.
        /// </summary>
        bool isLoadingMore;

        TagItem tagItem;
        public TagItem TagItem { get => tagItem; set => SetProperty(ref tagItem, value); }

        ColumnsFeedPageItem feedPageItem;
        public ColumnsFeedPageItem FeedPageItem { get => feedPageItem; set => SetProperty(ref feedPageItem, value); }

        bool isRefreshing;
        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }

        bool showAppearances;
        public bool ShowAppearances { get => showAppearances; set => SetProperty(ref showAppearances, value); }

        public ICommand RefreshCommand { get; private set; }
        public ICommand FeedCommand { get; private set; }
        public ICommand LoadMoreFeedsCommand { get; private set; }

        public ICommand FollowButtonCommand { get; private set; }
        public ICommand UnFollowButtonCommand { get; private set; }

        /// <summary>
        /// Both public constructors chain here, so the commands exist before any loading starts.
        /// </summary>
        private ISHashtagViewModel()
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            FeedCommand = new Command<FeedItem>(FeedCommandHandler);
            LoadMoreFeedsCommand = new Command(LoadMoreFeedsCommandHandler);
            FollowButtonCommand = new Command(FollowButtonCommandHandler);
            UnFollowButtonCommand = new Command(UnFollowButtonCommandHandler);
        }
        public ISHashtagViewModel(string tagName) : this()
        {
            // The id part is empty, so no feed request can exist until the details call returns a
            // TagItem with an IdTag.
            this.hashTagRequest = new HashTagRequest(string.Empty, tagName);
            this.InitializeAsync();
        }

        public ISHashtagViewModel(TagItem tagItem) : this()
        {
            this.TagItem = tagItem;
            this.hashTagRequest = new HashTagRequest(tagItem.IdTag, tagItem.Name);
            // With an id, details and feed load at once; without one, TagItem is already set, so
            // the details call reloads it in place before the feed request is built.
            if (!string.IsNullOrEmpty(tagItem.IdTag))
            {
                this.feedsFromHashtagRequest = new FeedsFromTextRequest(tagItem.IdTag);
                this.Initialize();
            }
            else
            {
                this.InitializeAsync();
            }
        }

        public void Initialize() 
        {
            ShowAppearances = false;
            // Both loads start without being awaited; each one catches and logs its own
            // exceptions.
            Task.WhenAll(LoadHashtagDetailsAsync(), LoadHashtagFeedAsync());
        }

        public async Task InitializeAsync()
        {
            ShowAppearances = false;
            await LoadHashtagDetailsAsync();
            // Built only after the details load because a tag opened by name has no IdTag until
            // GetTagAsync returns; if that call failed, TagItem is still null here and the feed
            // is left for a later refresh.
            if (null == this.TagItem)
            {
                return;
            }
            this.feedsFromHashtagRequest = new FeedsFromTextRequest(this.TagItem.IdTag);
            LoadHashtagFeedAsync();
        }

        private async Task LoadHashtagFeedAsync()
        {
            try
            {
                // Rewinds the request to the first page, for example after load-more has advanced
                // it and a refresh follows.
                this.feedsFromHashtagRequest.Reset();
                Service.Model.FeedPage hashTagFeeds = await feedService.GetFeedPageAsync(feedsFromHashtagRequest, invalidateCache);
                // A new page item replaces the old one, dropping any pages appended by load-more.
                FeedPageItem = new ColumnsFeedPageItem(hashTagFeeds);
            }
            catch (Exception exp)
            {
                log.WriteLine(exp);
            }
        }

        private async Task LoadHashtagDetailsAsync() 
        {
            try
            {
                // The first load creates the item; later loads update the existing one, so
                // bindings keep the same instance.
                if (null == TagItem)
                {
                    Tag tag = await hashtagService.GetTagAsync(hashTagRequest);
                    TagItem = new TagItem(tag);
                }
                else
                {
                    // Captured before the await, so the reload goes to the item that was current
                    // when the call began.
                    TagItem currentTagItem = TagItem;
                    Tag tag = await hashtagService.GetTagAsync(hashTagRequest);
                    currentTagItem.Reload(tag);
                }
            }
            catch (Exception exp) 
            {
                log.WriteLine(exp);
            }
            finally
            {
                // Runs even when the fetch failed, so the details area is shown again in both
                // cases.
                ShowAppearances = true;
            }
        }
        
        private async Task LoadMoreHashtagFeedAsync()
        {
            if (isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            try
            {
                // Nothing happens without a first page or once the service reports no further
                // page.
                if (null != FeedPageItem && FeedPageItem.HasNextPage) 
                {
                    // The cursor of the current page moves the request forward before the fetch.
                    feedsFromHashtagRequest.NextPage(FeedPageItem.NextCursor);
                    // New posts are appended to the page item that supplied the cursor.
                    ColumnsFeedPageItem retrievedFeedPageItem = FeedPageItem;
                    Service.Model.FeedPage hashTagFeeds = await feedService.GetFeedPageAsync(feedsFromHashtagRequest, invalidateCache);
                    retrievedFeedPageItem.Add(hashTagFeeds);
                }
            }
            catch (Exception exp)
            {
                log.WriteLine(exp);
            }
            finally
            {
                isLoadingMore = false;
            }
        }

        private async Task RefreshAsync()
        {
            this.invalidateCache = true;
            IsRefreshing = true;
            ShowAppearances = false;
            // Null means the tag id is still unknown, so the full initialize path must fetch the
            // details first.
            if (null == this.feedsFromHashtagRequest)
            {
                await InitializeAsync();
            }
            else
            {
                await Task.WhenAll(LoadHashtagDetailsAsync(), LoadHashtagFeedAsync());
            }
            IsRefreshing = false;
        }

        private async Task NavigateToFeedDetailPageAsync(FeedItem feedItem)
        {
            try
            {
                // A null item is ignored.
                if (null != feedItem) 
                {
                    // The detail page gets a view model built only from the post's id.
                    ISFeedDetailPage feedDetailPage = new ISFeedDetailPage
                    {
                        BindingContext = new ISFeedDetailViewModel(feedItem.IdFeed)
                    };
                    await this.PushAsync(feedDetailPage);
                }
            }
            catch (Exception exp)
            {
                log.WriteLine(exp);
            }
        }

        private async Task FollowHashtagAsync()
        {
            try
            {
                // The flag is set before the server call so the button changes at once; a failed
                // call is only logged.
                TagItem.IsFollowed = true;
                await followTagService.FollowTagAsync(new FollowTagRequest(TagItem.IdTag));
            }
            catch (Exception exp) 
            {
                log.WriteLine(exp);
            }
        }

        private async Task UnFollowHashtagAsync()
        {
            try
            {
                // As with follow, the flag changes first and a failed call is only logged.
                TagItem.IsFollowed = false;
                await followTagService.UnFollowTagAsync(new UnFollowTagRequest(TagItem.IdTag));
            }
            catch (Exception exp)
            {
                log.WriteLine(exp);
            }
        }
        private void RefreshCommandHandler()
        {
            // The refresh starts and the handler returns without waiting for it.
            this.RefreshAsync().ConfigureAwait(false);
        }

        private void FeedCommandHandler(FeedItem feedItem)
        {
            this.NavigateToFeedDetailPageAsync(feedItem).ConfigureAwait(false);
        }
        private void LoadMoreFeedsCommandHandler()
        {
            this.LoadMoreHashtagFeedAsync().ConfigureAwait(false);
        }
        private async void FollowButtonCommandHandler()
        {
            await this.FollowHashtagAsync();
            // Sent once the follow call has finished, so listeners refresh after the server
            // has handled the change.
            MessagingCenter.Instance.Send<string>(string.Empty, "FEED_REFRESH");
        }

        private async void UnFollowButtonCommandHandler()
        {
            await this.UnFollowHashtagAsync();
            // The same refresh message as follow, sent after the unfollow call completes.
            MessagingCenter.Instance.Send<string>(string.Empty, "FEED_REFRESH");
        }
    }
}
