/*
 * Shows one publication with its paged comments and their paged answers, and handles liking,
 * commenting, answering, reporting and opening profiles or hashtags from it. The publication is
 * either passed in already loaded, or created from an id and then loaded by LoadDataAsync.
 * Comments load through Init or LoadDataAsync and restart from the first page on refresh. Paging
 * state lives in commentsRequest and in one AnswerRequest per comment, while IsBusy keeps paging
 * and profile navigation from overlapping. Other views learn of changes through MessagingCenter
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// One publication with its comments and answers. Built from a feed item already shown, or
    /// from a publication id (route, notification), in which case the publication is loaded first.
    /// </summary>
    public class ISFeedDetailViewModel : ISBaseViewModel
    {
        private readonly IFeedService feedService = DependencyService.Get<IFeedService>();
        private readonly IAnswerService answerService = DependencyService.Get<IAnswerService>();
        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();

        /// <summary>
        /// Every request in this class uses this publication id, which is fixed at construction.
        /// </summary>
        private readonly string feedId;
        private readonly bool openCommentEntry;
        /// <summary>
        /// This stays null until the first comment load starts, which is how Init tells whether
        /// comments were loaded. It is replaced on every reload, so paging restarts.
        /// </summary>
        private CommentsFeedRequest commentsRequest;
        /// <summary>
        /// Holds the answer paging state of each comment, keyed by comment id, and is cleared
        /// whenever the comments are reloaded.
        /// </summary>
        private readonly Dictionary<string, AnswerRequest> answerRequests = new Dictionary<string, AnswerRequest>();
        /// <summary>
        /// Becomes true once a page comes back shorter than the page size, which stops
        /// LoadMoreCommentsAsync.
        /// </summary>
        private bool commentsLastPage;
        /// <summary>
        /// The profile and hashtag pages are created once and reused, with a fresh view model each
        /// time they are pushed.
        /// </summary>
        private ISProfilePage profilePage;
        private ISHashtagPage hashtagPage;

        #region Properties
        private FeedItem feedItem;
        private GecoUserItem gecoUserItem;
        private CommentsObservableCollection commentsItems = new CommentsObservableCollection();
        private CommentItem commentItem = new CommentItem();
        private bool isRefreshing;

        public FeedItem FeedItem
        {
            get => feedItem;
            set => SetProperty(ref feedItem, value);
        }

        /// <summary>
        /// The own user, who writes the comments.
        /// </summary>
        public GecoUserItem GecoUserItem
        {
            get => gecoUserItem;
            set => SetProperty(ref gecoUserItem, value);
        }

        /// <summary>
        /// The feed page the publication was opened from, if any.
        /// </summary>
        public FeedPageItem FeedPageItem { get; set; }

        /// <summary>
        /// True when built from a feed item, so the publication itself needs no loading.
        /// </summary>
        public bool IsInitializedFeed { get; }

        public CommentsObservableCollection CommentsItems
        {
            get => commentsItems;
            set => SetProperty(ref commentsItems, value);
        }

        /// <summary>
        /// The comment or answer being written, with its mention and hashtag suggestions.
        /// </summary>
        public CommentItem CommentItem
        {
            get => commentItem;
            set => SetProperty(ref commentItem, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }
        #endregion

        #region Commands
        public ICommand RefreshCommand { get; }
        public ICommand LoadMoreCommentsCommand { get; }
        public ICommand SeeMoreCommand { get; }
        public ICommand AnswerCommand { get; }
        public ICommand ReportCommentCommand { get; }
        public ICommand LikeFeedCommand { get; }
        public ICommand UserCommand { get; }
        public ICommand LinkClickCommand { get; }
        public ICommand MentionedTappedCommand { get; }
        public ICommand CursorChangedCommand { get; }
        #endregion

        private ISFeedDetailViewModel()
        {
            // The comment author is the own user held by IInStoriesUserService when this view
            // model is built, and it is not refreshed afterwards.
            GecoUserItem = new GecoUserItem(Facades.Get<IInStoriesUserService>().OwnUser);
            // The async commands start their tasks without awaiting them, and each task catches
            // and logs its own exceptions.
            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            LoadMoreCommentsCommand = new Command(() => LoadMoreCommentsAsync().ConfigureAwait(false));
            SeeMoreCommand = new Command<string>(parentId => LoadMoreAnswersAsync(parentId).ConfigureAwait(false));
            AnswerCommand = new Command<FeedCommentRowItem>(AnswerCommandHandler);
            ReportCommentCommand = new Command<FeedCommentRowItem>(row => NavigateToCommentReportPageAsync(row).ConfigureAwait(false));
            LikeFeedCommand = new Command(() => SendLikeAsync().ConfigureAwait(false));
            UserCommand = new Command<GecoUserItem>(user => NavigateToProfilePageAsync(user).ConfigureAwait(false));
            LinkClickCommand = new Command<ClickableWord>(LinkClickCommandHandler);
            MentionedTappedCommand = new Command<object>(mention => CommentItem.MentionSelected(mention));
            CursorChangedCommand = new Command(() => CommentItem.ForceHideMention());
        }

        /// <summary>
        /// The publication will be loaded by LoadDataAsync.
        /// </summary>
        public ISFeedDetailViewModel(string feedId) : this()
        {
            this.feedId = feedId;
            // This is only a placeholder with the id until LoadDataAsync fills it.
            FeedItem = new FeedItem(feedId);
        }

        /// <summary>
        /// openCommentEntry opens the comment editor once the comments are shown.
        /// </summary>
        public ISFeedDetailViewModel(FeedItem feedItem, bool openCommentEntry) : this()
        {
            // The id is read from the item, so feedItem must not be null.
            this.feedId = feedItem.IdFeed;
            this.openCommentEntry = openCommentEntry;
            FeedItem = feedItem;
            IsInitializedFeed = true;
        }

        /// <summary>
        /// Loads the comments (first time only).
        /// </summary>
        public void Init()
        {
            // Calling Init again does nothing once a comment load has started. LoadDataAsync loads
            // the comments by itself in the id-built case.
            if (commentsRequest == null)
            {
                LoadCommentsAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Loads the publication, then its comments when the user may see it.
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                Feed feed = await feedService.GetFeedAsync(new FeedDetailRequest(feedId));
                if (feed != null)
                {
                    // A null publication or any failure marks the publication as not accessible,
                    // and then the comments are not requested. Callers can check AllowAccess and
                    // call AvoidAccess.
                    FeedItem.Reload(feed);
                }
                else
                {
                    FeedItem.AllowAccess = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                FeedItem.AllowAccess = false;
            }

            if (FeedItem.AllowAccess)
            {
                await LoadCommentsAsync();
            }
        }

        /// <summary>
        /// A publication the user may not see: tells so and goes back.
        /// </summary>
        public async Task AvoidAccess()
        {
            await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.is_feed_no_permission_access_error, TypePopupEnum.ERROR);
            // The page is popped only when there is a page to return to, so a publication opened
            // as the first page stays behind the message.
            if (Navigation?.NavigationStack?.Count > 1)
            {
                await PopAsync();
            }
        }

        public async Task<ICommentRow> SendCommentAsync()
        {
            try
            {
                string text = CommentItem.Comment;
                // Blank text sends nothing. A null or failed reply returns null and keeps the
                // typed text, so the user can retry.
                if (string.IsNullOrWhiteSpace(text))
                    return null;

                FeedComment comment = await feedService.SendCommentFeedAsync(new AddCommentFeedRequest(FeedItem.IdFeed, text));
                if (comment == null)
                    return null;

                var row = new FeedCommentParentRowItem(comment);
                // The new comment is inserted at the top of the list, and the publication's count
                // grows by one before the feed is told.
                CommentsItems.Insert(0, row);
                FeedItem.Comments++;
                ClearComment();
                NotifyFeedChanged();
                return row;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                return null;
            }
        }

        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            try
            {
                string text = CommentItem.Comment;
                if (string.IsNullOrWhiteSpace(text))
                    return null;

                Answer answer = await answerService.SendReplyAsync(new SendAnswerRequest(commentId, text));
                if (answer == null)
                    return null;

                var row = new FeedCommentChildRowItem(answer, commentId);
                // The parent's answer count grows only when that comment is in the loaded list.
                // The answer row itself is appended at the end of the collection and linked to the
                // comment by id.
                if (CommentsItems.GetParentComment(commentId) is FeedCommentParentRowItem parent)
                {
                    parent.ChildrenCount++;
                }
                CommentsItems.Add(row);
                ClearComment();
                return row;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// A double tap on the media likes the publication (never removes a like).
        /// </summary>
        public async Task ImageLikeFeedAsync()
        {
            if (FeedItem != null && !FeedItem.IsLike)
            {
                await SendLikeAsync();
            }
        }

        private async Task SendLikeAsync()
        {
            try
            {
                // The like is toggled locally first so the change shows at once, and if the
                // request throws, the second ChangeLike restores the previous state. A request
                // that returns without throwing is taken as applied.
                FeedItem.ChangeLike();
                await feedService.SendLikeFeedAsync(new LikeFeedRequest(FeedItem.IdFeed));
            }
            catch (Exception ex)
            {
                FeedItem.ChangeLike();
                log.WriteLine(ex);
            }
        }

        private async Task LoadCommentsAsync()
        {
            try
            {
                // A new request starts again from the first page, and the answer paging is dropped
                // with it because all the rows are replaced.
                commentsRequest = new CommentsFeedRequest(feedId);
                answerRequests.Clear();
                var comments = await feedService.GetCommentsFeedAsync(commentsRequest);
                var items = new CommentsObservableCollection();
                // A null answer gives an empty list instead of failing.
                items.AddRange((comments ?? new FeedComment[0]).Select(c => (IParentCommentRow)new FeedCommentParentRowItem(c)).ToList());
                CommentsItems = items;
                // A page shorter than the request's page size means there are no more pages. For
                // example, with a page size of 10, 7 comments mark the last page, while exactly 10
                // allow one more request, which may come back empty.
                commentsLastPage = (comments?.Count ?? 0) < commentsRequest.Count;

                if (openCommentEntry)
                {
                    // These messages are sent only after the comments are in, so the list they
                    // scroll to exists. They repeat on every reload, refresh included, of a
                    // publication opened with openCommentEntry.
                    MessagingCenter.Instance.Send<string>(FeedItem.IdFeed, "SCROLL_TO_COMMENTS");
                    MessagingCenter.Instance.Send<string>(FeedItem.IdFeed, "OPEN_COMMENT_EDITOR");
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            try
            {
                Feed feed = await feedService.GetFeedAsync(new FeedDetailRequest(feedId));
                // A failed publication load is only logged; the comments are reloaded anyway, and
                // IsRefreshing is cleared after them.
                FeedItem.Reload(feed);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            await LoadCommentsAsync();
            IsRefreshing = false;
        }

        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                // Nothing loads before the first comment load, after the last page, or while
                // another load or navigation holds IsBusy.
                if (commentsRequest == null || commentsLastPage || IsBusy)
                    return;

                IsBusy = true;
                // The page number is advanced before the call, and it stays advanced if the call
                // fails.
                commentsRequest.IncrementPage();
                var comments = await feedService.GetCommentsFeedAsync(commentsRequest);
                CommentsItems.AddRange((comments ?? new FeedComment[0]).Select(c => (IParentCommentRow)new FeedCommentParentRowItem(c)).ToList());
                commentsLastPage = (comments?.Count ?? 0) < commentsRequest.Count;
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

        private async Task LoadMoreAnswersAsync(string parentId)
        {
            try
            {
                if (string.IsNullOrEmpty(parentId) || IsBusy)
                    return;

                IsBusy = true;
                // The first see-more on a comment creates its request at the first page, and later
                // ones ask for the next page.
                if (!answerRequests.TryGetValue(parentId, out AnswerRequest request))
                {
                    request = new AnswerRequest(parentId);
                    answerRequests[parentId] = request;
                }
                else
                {
                    request.IncrementPage();
                }

                var answers = await answerService.GetCommentsFeedAsync(request);
                var rows = (answers ?? new Answer[0]).Select(a => (IChildCommentRow)new FeedCommentChildRowItem(a, parentId)).ToList();
                // The answer rows are passed together with the parent comment row found by id.
                CommentsItems.AddRange(rows, CommentsItems.GetParentComment(parentId));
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

        private void AnswerCommandHandler(FeedCommentRowItem row)
        {
            if (row == null)
                return;

            // Answers always hang from the comment, also when answering an answer.
            string commentId = row.ParentId ?? row.RowId;
            // The editor is prefilled with a mention of the row's author followed by a space; with
            // no author it holds just "@ ".
            CommentItem.Comment = "@" + row.Author?.UserName + " ";
            // The comment id travels as the sender of the message.
            MessagingCenter.Instance.Send<string>(commentId, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");
        }

        private async Task NavigateToCommentReportPageAsync(FeedCommentRowItem row)
        {
            try
            {
                if (row == null)
                    return;

                await PushAsync(new ISCommentReportPage { BindingContext = new ISCommentReportViewModel(row) });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToProfilePageAsync(GecoUserItem user)
        {
            try
            {
                if (user == null || IsBusy)
                    return;

                IsBusy = true;
                // A user whose site is not activated has no profile to open, so a popup says so
                // instead.
                if (user.IsSiteActivated)
                {
                    // The tapped user is reloaded from the server so that the profile shows
                    // current data.
                    var gecoUser = await gecoUserService.GetGecoUserAsync(new GecoUserRequest(user.IdGecoUser), true);
                    user.Reload(gecoUser);
                    if (profilePage == null)
                    {
                        profilePage = new ISProfilePage();
                    }
                    // A new view model each time makes the reused page show the tapped user.
                    profilePage.BindingContext = new ISProfileViewModel(user, false);
                    await PushAsync(profilePage);
                }
                else
                {
                    ISPopupUtils.UserNoAccountPopup(Navigation);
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

        private void LinkClickCommandHandler(ClickableWord word)
        {
            // A word carries either a user or a tag; a null word, or a word with neither, does
            // nothing.
            if (word.GetGecoUserItem() != null)
            {
                NavigateToProfilePageAsync(word.GetGecoUserItem()).ConfigureAwait(false);
            }
            else if (word.GetTagItem() != null)
            {
                NavigateToHashtagPageAsync(word.GetTagItem()).ConfigureAwait(false);
            }
        }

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
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void ClearComment()
        {
            CommentItem.ForceHideMention();
            CommentItem.Comment = string.Empty;
        }

        /// <summary>
        /// The feed shows the comment count and first comment of each publication.
        /// </summary>
        private void NotifyFeedChanged()
        {
            // This message is sent only after a new comment, not after an answer.
            MessagingCenter.Instance.Send<FeedItem>(FeedItem, "FEED_REFRESH_FIRST_COMMENT");
        }
    }
}
