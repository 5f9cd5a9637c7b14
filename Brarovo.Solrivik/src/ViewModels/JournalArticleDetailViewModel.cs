/*
 * Drives the detail screen of one Journal article. It fetches the article, then the comments after
 * resetting their paging, and afterwards handles paging of comments and of each comment's answers,
 * sending and deleting comments and answers, reporting comments, liking, tag searches and podcast
 * playback. The article id lives in two request objects: the article request, whose ContentId also
 * feeds GetTrackUrl, and the comments request, which carries the page counter that
 * LoadMoreCommentsAsync advances and LoadCommentsAsync resets. A single text field serves both
 * comments and answers; SendAnswerCommentCommandHandler records the comment being answered, and
 * SendCommentOrAnswerCommand uses that id once. Comment and answer counts change only after the
 * server accepts an action, while the like changes on screen before its request. Analytics events
 * are recorded under the URL from GetTrackUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// A Journal article (JournalArticleDetailPage): the article loaded from the server, its like,
    /// its comments and answers (send, delete, report) and its tags (each one searches the
    /// Journal).
    /// </summary>
    public class JournalArticleDetailViewModel : BaseViewModel, IFriendlyUrl
    {
        /// <summary>
        /// MessagingCenter message name; it is sent with the answered comment id as sender so a
        /// subscribed view can open the keyboard.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        readonly IJournalService journalService = DependencyService.Get<IJournalService>();
        readonly JournalArticleRequest articleRequest;
        /// <summary>
        /// Holds the paging state of top-level comments: Reset before a full reload, and
        /// IncrementPage before each further page.
        /// </summary>
        readonly ArticleCommentRequest commentsRequest;
        readonly GecoUser currentUser;
        readonly bool isComponentArticle;
        /// <summary>
        /// NewInstance gives this view model its own player object instead of DependencyService's
        /// shared global instance.
        /// </summary>
        readonly IAudioPlayer audioPlayer = DependencyService.Get<IAudioPlayer>(DependencyFetchTarget.NewInstance);
        /// <summary>
        /// The podcast last handed to the player. PlayOrPausePodcast compares against it by
        /// reference to choose between toggling playback and loading.
        /// </summary>
        JournalPodcastItem loadedPodcast;

        JournalArticleItem journalArticleItem;
        CommentsObservableCollection comments;
        bool isRefreshing;
        /// <summary>
        /// Guards sending: while a comment or answer request is in flight, further send calls
        /// return null without a request.
        /// </summary>
        bool isSubmitting;
        string commentText;
        string userImage;
        string logoNavigationBar;
        /// <summary>
        /// The id of the comment that the next sent text answers. SendAnswerCommentCommandHandler
        /// sets it and SendCommentOrAnswerCommand clears it.
        /// </summary>
        string commentIdToAnswer;

        /// <summary>
        /// When not empty, it replaces the route in GetTrackUrl and is passed on to tag searches.
        /// </summary>
        public string FriendlyUrl { get; set; }

        public JournalArticleItem JournalArticleItem
        {
            get => journalArticleItem;
            set => SetProperty(ref journalArticleItem, value);
        }

        public CommentsObservableCollection Comments
        {
            get => comments;
            set => SetProperty(ref comments, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public string CommentText
        {
            get => commentText;
            set => SetProperty(ref commentText, value);
        }

        public string UserImage
        {
            get => userImage;
            set => SetProperty(ref userImage, value);
        }

        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }

        public ICommand RefreshCommand { get; }
        public ICommand LoadMoreCommentsCommand { get; }
        public ICommand LoadMoreAnswersCommand { get; }
        public ICommand LikeArticleCommand { get; }
        public ICommand TagTappedCommand { get; }
        public ICommand SendAnswerCommentCommand { get; }
        public ICommand OptionsCommentCommand { get; }
        public ICommand OptionsAnswerCommand { get; }
        public ICommand TextOverflowClickCommand { get; }
        public ICommand PodcastTappedCommand { get; }

        /// <summary>
        /// The article with this id (the /journal/article/{id} routes); it is loaded from the
        /// server.
        /// </summary>
        public JournalArticleDetailViewModel(string articleId, bool isComponentArticle) : base(null)
        {
            this.isComponentArticle = isComponentArticle;
            articleRequest = new JournalArticleRequest(articleId);
            commentsRequest = new ArticleCommentRequest(articleId);

            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            LoadMoreCommentsCommand = new Command(() => LoadMoreCommentsAsync().ConfigureAwait(false));
            LoadMoreAnswersCommand = new Command<string>(commentId => LoadMoreAnswersAsync(commentId).ConfigureAwait(false));
            LikeArticleCommand = new Command(() => LikeArticleAsync().ConfigureAwait(false));
            TagTappedCommand = new Command<Tag>(tag => SearchTagAsync(tag).ConfigureAwait(false));
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            OptionsCommentCommand = new Command<JournalCommentItem>(comment => OpenOptionsCommentDialogAsync(comment).ConfigureAwait(false));
            OptionsAnswerCommand = new Command<JournalAnswerItem>(answer => OpenOptionsAnswerDialogAsync(answer).ConfigureAwait(false));
            TextOverflowClickCommand = new Command<JournalAnswerItem>(ExpandOrContractAnswer);
            PodcastTappedCommand = new Command<JournalPodcastItem>(PlayOrPausePodcast);

            // Created before any load so the paging and send methods always have a collection to
            // add to.
            Comments = new CommentsObservableCollection();
            // Every comment and answer item built by this view model receives this user.
            currentUser = Facades.Get<Services.IInetGecoUserService>().OwnUser;
            // The profile image URL comes from the stored login data; with no stored record, a
            // null photo URL is passed to GetUrlImageProfile.
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);
            // The Journal configuration is cast to a string-keyed dictionary, and its
            // "imageDetailNavigationBar" entry is read during construction.
            LogoNavigationBar = ((Dictionary<string, object>)ConfigurationFacade.Configuration.Journal)["imageDetailNavigationBar"].ToString().GetGraphQLUrlImage();
        }

        /// <summary>
        /// An article already shown in a list: it shows at once and is reloaded from the server.
        /// </summary>
        public JournalArticleDetailViewModel(JournalArticleItem journalArticleItem, bool isComponentArticle) : this(journalArticleItem?.IdArticle, isComponentArticle)
        {
            // The item from the list is assigned before any load, so LoadArticleAsync later
            // reloads this same object instead of creating a new one. A null item passes a null id
            // to the other constructor.
            JournalArticleItem = journalArticleItem;
        }

        #region Public methods

        /// <summary>
        /// Loads the article, then its comments.
        /// </summary>
        public async Task InitializeAsync()
        {
            // Awaited first, but it catches its own errors, so the comments still load when the
            // article call fails.
            await LoadArticleAsync();
            await LoadCommentsAsync();
        }

        /// <summary>
        /// Sends the typed text: as an answer to the comment being answered, else as a new
        /// comment. An empty text sends nothing.
        /// </summary>
        public async void SendCommentOrAnswerCommand(ExpandableEditor editor)
        {
            // The answer target is read and cleared before sending, so answer mode lasts for one
            // send only, even when the text is empty or the send fails.
            string commentId = commentIdToAnswer;
            commentIdToAnswer = null;

            if (string.IsNullOrEmpty(commentId))
            {
                await SendCommentAsync();
            }
            else
            {
                await SendAnswerAsync(commentId);
            }

            // The editor loses focus after every attempt, whether or not anything was sent.
            editor?.Unfocus();
        }

        #endregion

        #region Private methods

        private async Task LoadArticleAsync()
        {
            try
            {
                var article = await journalService.GetArticleAsync(articleRequest);

                // An existing item is updated in place with whatever the server returned, so the
                // page keeps the same bound object. A new item is created only when there was none
                // and the server returned an article.
                if (JournalArticleItem != null)
                {
                    JournalArticleItem.Reload(article);
                }
                else if (article != null)
                {
                    JournalArticleItem = new JournalArticleItem(article, isComponentArticle);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // Runs in finally, so a page view is recorded even when the load fails; the title
                // is then the item's current title, or null when there is no item.
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), JournalArticleItem?.TitleContent));
            }
        }

        private async Task LoadCommentsAsync()
        {
            try
            {
                // Clearing the shown comments and resetting the page lets a refresh start again
                // from the first page instead of appending duplicates.
                Comments?.Clear();
                commentsRequest.Reset();

                var articleComments = await journalService.GetCommentsAsync(commentsRequest);
                if (articleComments != null)
                {
                    // Each server comment becomes a JournalCommentItem, typed as a parent row for
                    // the collection.
                    Comments.AddRange(articleComments.Select(c => new JournalCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializeAsync();
            IsRefreshing = false;
        }

        /// <summary>
        /// The next page of comments, while fewer are shown than the article has.
        /// </summary>
        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                // No request is made once the shown top-level comments reach the article's count.
                // For example, with 20 shown and CountComments at 20, nothing is fetched.
                if (JournalArticleItem != null && Comments != null && Comments.ParentCommentsCount < JournalArticleItem.CountComments)
                {
                    // Advanced before the call, so the request asks for the page after the last
                    // one loaded.
                    commentsRequest.IncrementPage();

                    var articleComments = await journalService.GetCommentsAsync(commentsRequest);
                    if (articleComments != null)
                    {
                        Comments.AddRange(articleComments.Select(c => new JournalCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                // Only a JournalCommentItem with its own AnswerRequest can page answers; an
                // unknown id or any other row type does nothing.
                if (Comments.GetParentComment(commentId) is JournalCommentItem comment && comment.AnswerRequest != null)
                {
                    var answers = await journalService.GetAnswersAsync(comment.AnswerRequest);
                    if (answers != null)
                    {
                        // Answers are added under their parent comment. That comment's page
                        // advances only after a non-null result, so a failed call asks for the
                        // same page next time.
                        Comments.AddRange(answers.Select(a => new JournalAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                        comment.AnswerRequest.IncrementPage();
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task<ICommentRow> SendCommentAsync()
        {
            // Whitespace-only text, a send already running or a missing article return null
            // without any request.
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || JournalArticleItem == null)
            {
                return null;
            }

            try
            {
                isSubmitting = true;

                // The text is trimmed before it is sent.
                var comment = await journalService.SendCommentAsync(new ArticleAddCommentRequest(JournalArticleItem.IdArticle, CommentText.Trim()));
                if (comment != null)
                {
                    var commentItem = new JournalCommentItem(comment, currentUser);
                    Comments.Add(commentItem);
                    CommentText = string.Empty;
                    // Raising the count keeps LoadMoreCommentsAsync's comparison in step with the
                    // row just added.
                    JournalArticleItem.CountComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), JournalArticleItem.TitleContent);
                    return commentItem;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // Released in finally, so a failed send does not block later sends.
                isSubmitting = false;
            }

            return null;
        }

        private async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            // Unlike a comment, an answer needs no loaded article; it is addressed only by the
            // comment id.
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting)
            {
                return null;
            }

            try
            {
                isSubmitting = true;

                var answer = await journalService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                if (answer != null)
                {
                    CommentText = string.Empty;

                    var answerItem = new JournalAnswerItem(answer, currentUser);
                    // Added as a child row; its parent is then found from the answer item, and
                    // that parent's answer count rises by one.
                    Comments.Add(answerItem, true);

                    if (Comments.GetParentComment(answerItem) is JournalCommentItem parentComment)
                    {
                        parentComment.AnswerCount++;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), JournalArticleItem?.TitleContent);
                    return answerItem;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                isSubmitting = false;
            }

            return null;
        }

        private async Task RemoveCommentAsync(JournalCommentItem commentItem)
        {
            try
            {
                // The row is removed on screen only when the service returns true, and the
                // article's comment count then drops by one to match.
                if (await journalService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment)))
                {
                    Comments.Remove(commentItem);
                    JournalArticleItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), JournalArticleItem.TitleContent);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task RemoveAnswerAsync(JournalAnswerItem answerItem)
        {
            try
            {
                if (await journalService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer)))
                {
                    Comments.Remove(answerItem);

                    // The parent's answer count drops by one when the parent comment is found for
                    // the removed answer.
                    if (Comments.GetParentComment(answerItem) is JournalCommentItem parentComment)
                    {
                        parentComment.AnswerCount--;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), JournalArticleItem?.TitleContent);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LikeArticleAsync()
        {
            if (JournalArticleItem == null)
            {
                return;
            }

            try
            {
                // The like flag and its count change before the request. For example, not liked
                // with 7 likes becomes liked with 8, and a second tap gives not liked with 7.
                JournalArticleItem.ILike = !JournalArticleItem.ILike;
                JournalArticleItem.CountLikes = JournalArticleItem.ILike ? JournalArticleItem.CountLikes + 1 : JournalArticleItem.CountLikes - 1;

                // The same request type is sent for like and unlike; the analytics event then
                // follows the new state.
                await journalService.SendLikeAsync(new ArticleLikeRequest(JournalArticleItem.IdArticle));

                if (JournalArticleItem.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), JournalArticleItem.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), JournalArticleItem.TitleContent);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// The owner may delete a comment; anybody else may report it.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(JournalCommentItem commentItem)
        {
            if (commentItem == null)
            {
                return;
            }

            try
            {
                // The owner sees only delete and anyone else only report. The returned text is
                // compared with the same resource strings, and any other result does nothing.
                string option = commentItem.IsOwner
                    ? await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete)
                    : await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);

                if (option == TextResources.is_feed_delete)
                {
                    // The confirmation dialog is shown on the main thread, and the removal runs
                    // from the dialog's callback.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no,
                            (sender, e) => RemoveCommentAsync(commentItem).ConfigureAwait(false));
                    });
                }
                else if (option == TextResources.is_feed_report)
                {
                    // The report page receives the comment id and this page's title.
                    await PushAsync(new JournalReportCommentPage
                    {
                        BindingContext = new JournalReportCommentViewModel
                        {
                            Title = Title,
                            IdComment = commentItem.IdComment
                        }
                    });
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task OpenOptionsAnswerDialogAsync(JournalAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }

            try
            {
                // Answers offer only delete, and the removal runs straight away, without the
                // confirmation dialog used for comments.
                string option = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);

                if (option == TextResources.is_feed_delete)
                {
                    await RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void ExpandOrContractAnswer(JournalAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }

            answerItem.IsExpanded = !answerItem.IsExpanded;
            // After IsExpanded flips, the answer is put back in place of itself in the collection
            // for that row.
            Comments.ReplaceAnswer(answerItem, answerItem);
        }

        /// <summary>
        /// The next text sent answers this comment; the view opens the keyboard for it.
        /// </summary>
        private void SendAnswerCommentCommandHandler(string commentId)
        {
            commentIdToAnswer = commentId;
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        /// <summary>
        /// Plays the tapped podcast (loading it first), or pauses it when it is playing.
        /// </summary>
        private void PlayOrPausePodcast(JournalPodcastItem podcast)
        {
            if (audioPlayer == null || string.IsNullOrEmpty(podcast?.Url))
            {
                return;
            }

            // The same podcast object, already prepared: toggle between pause and play. Any other
            // podcast, or one not yet prepared, is loaded again.
            if (podcast == loadedPodcast && audioPlayer.IsPrepared)
            {
                if (audioPlayer.IsPlaying)
                {
                    audioPlayer.Pause();
                }
                else
                {
                    audioPlayer.Play();
                }
                return;
            }

            loadedPodcast = podcast;
            // Play is set as the prepared callback before Load, so playback starts once loading
            // completes.
            audioPlayer.OnPreparedAudio = audioPlayer.Play;
            audioPlayer.Load(podcast);
        }

        /// <summary>
        /// The Journal search with the tag's name.
        /// </summary>
        private async Task SearchTagAsync(Tag tag)
        {
            if (string.IsNullOrEmpty(tag?.TagName))
            {
                return;
            }

            try
            {
                // The search page opens with the tag name as its text and inherits this page's
                // title and FriendlyUrl.
                await PushAsync(new JournalSearchPage
                {
                    BindingContext = new JournalSearchViewModel
                    {
                        Title = Title,
                        FriendlyUrl = FriendlyUrl,
                        SearchText = tag.TagName
                    }
                });
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private string GetTrackUrl()
        {
            // With a FriendlyUrl such as "/journal" and the title "Spring", the result is
            // "/journal/Spring". Without one, the route for component or regular articles is
            // followed by the article id.
            if (!string.IsNullOrEmpty(FriendlyUrl))
            {
                return $"{FriendlyUrl}/{JournalArticleItem?.TitleContent}";
            }

            string route = isComponentArticle ? RoutesConstants.JOURNAL_COMPONENT_ARTICLE_DETAIL_ROUTE : RoutesConstants.JOURNAL_ARTICLE_DETAIL_ROUTE;
            return $"{route}/{articleRequest.ContentId}";
        }

        #endregion
    }
}
