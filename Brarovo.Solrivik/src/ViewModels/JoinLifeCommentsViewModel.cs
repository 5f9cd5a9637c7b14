/*
 * A view model for an article's comment thread. It loads top-level comments page by page through
 * joinLifeService into a CommentsObservableCollection, and loads answers under each comment on
 * demand. It posts comments and answers from CommentText, and it deletes, likes and unlikes rows,
 * or opens an option sheet offering delete or report. Commands bound from the view start private
 * async methods without awaiting them, and that async work catches and logs its own exceptions.
 * After each successful server call, the counters on the article and on parent comments are
 * adjusted locally rather than reloaded.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{

    public class JoinLifeCommentsViewModel : BaseViewModel
    {
        /// <summary>
        /// Message name sent through MessagingCenter, with a comment id as the sender, so a
        /// subscriber under this name can open the keyboard to answer that comment.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";
        /// <summary>
        /// Paging request for top-level comments, built from the article id in the constructor. It
        /// is reset on every full load and advanced on every load-more.
        /// </summary>
        private readonly JoinLifeCommentRequest commentsRequest;
        /// <summary>
        /// Report page built on the first report and reused for later ones, with only the comment
        /// id rebound.
        /// </summary>
        private ZCHReportCommentPage zchReportCommentPage;
        private readonly GecoUser currentUser;
        /// <summary>
        /// True while a comment or answer send is in flight, so a second send started meanwhile
        /// returns null instead of posting again.
        /// </summary>
        private bool isSubmitting;
        private bool isResfreshing;
        private string userImage;
        private string commentText;
        private JoinLifeArticleItem joinLifeArticleItem;
        private CommentsObservableCollection _comments;
        private string logoNavigationBar;
        private bool isCommentsLoaded;

        public string FriendlyUrl { get; set; }

        public bool IsRefreshing
        {
            get => isResfreshing;
            set => SetProperty(ref isResfreshing, value);
        }

        public string UserImage
        {
            get => userImage;
            set => SetProperty(ref userImage, value);
        }

        public string CommentText
        {
            get => commentText;
            set => SetProperty(ref commentText, value);
        }

        public JoinLifeArticleItem JoinLifeArticleItem
        {
            get => joinLifeArticleItem;
            set => SetProperty(ref joinLifeArticleItem, value);
        }

        public CommentsObservableCollection Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }

        public bool IsCommentsLoaded
        {
            get => isCommentsLoaded;
            set => SetProperty(ref isCommentsLoaded, value);
        }

        public ICommand RefreshCommand { get; }

        public ICommand SendAnswerCommentCommand { get; }

        public ICommand LoadMoreCommentsCommand { get; }

        public ICommand LoadMoreAnswersCommand { get; }

        public ICommand OptionsCommentCommand { get; }

        public ICommand OptionsAnswerCommand { get; }

        public ICommand TextOverflowClickCommand { get; }

        public ICommand LikeCommentCommand { get; set; }

        public ICommand LikeAnswerCommand { get; set; }

        /// <summary>
        /// Resolved from DependencyService when each instance is constructed.
        /// </summary>
        private readonly IJoinLifeService joinLifeService = DependencyService.Get<IJoinLifeService>();

        /// <summary>
        /// Shared setup for the public constructors: wires every command to its handler, starts
        /// with an empty collection, reads the current user and builds the profile image URL from
        /// stored login data. The ?. passes null when no login data is stored.
        /// </summary>
        private JoinLifeCommentsViewModel() : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<JoinLifeCommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<JoinLifeAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<JoinLifeAnswerItem>(TextOverflowClickCommandHandler);
            LikeCommentCommand = new Command<JoinLifeCommentItem>(LikeCommentCommandHandler);
            LikeAnswerCommand = new Command<JoinLifeAnswerItem>(LikeAnswerCommandHandler);
            Comments = new CommentsObservableCollection();
            currentUser = Facades.Get<IInetGecoUserService>().OwnUser;
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);

            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.ZCH["imageNavigationBar"].ToString());
        }

        /// <summary>
        /// Built from an article id alone, JoinLifeArticleItem stays null, so LoadMoreCommentsAsync
        /// fetches nothing until it is set.
        /// </summary>
        public JoinLifeCommentsViewModel(string joinItem) : this()
        {
            commentsRequest = new JoinLifeCommentRequest(joinItem);
        }

        /// <summary>
        /// Chains to the id constructor with item.IdArticle, then stores the item in the backing
        /// field, which skips the property change notification.
        /// </summary>
        public JoinLifeCommentsViewModel(JoinLifeArticleItem item) : this(item.IdArticle)
        {
            joinLifeArticleItem = item;
        }

        /// <summary>
        /// Entry point for the page; RefreshAsync also goes through here.
        /// </summary>
        public async Task InitializePageAsync()
        {
            await LoadCommentsAsync();
        }

        /// <summary>
        /// Full reload: the list is cleared and the request reset before fetching, so the first
        /// page replaces the rows instead of being appended. A null response leaves the list empty
        /// and IsCommentsLoaded unchanged.
        /// </summary>
        private async Task LoadCommentsAsync()
        {
            try
            {
                Comments?.Clear();
                commentsRequest.Reset();
                IList<ArticleComment> response = await joinLifeService.GetCommentsAsync(commentsRequest);
                if (response != null)
                {
                    // Each ArticleComment is wrapped with currentUser and added as a parent row in
                    // one batch.
                    Comments.AddRange(response.Select(c => new JoinLifeCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    IsCommentsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        public async Task<ICommentRow> SendCommentAsync()
        {
            // Nothing is sent when the text is empty or whitespace, or a send is running. The
            // caller also gets null on a null response or an exception.
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting)
            {
                return null;
            }

            try
            {
                isSubmitting = true;
                // The text is trimmed before posting, e.g. "  hi " is sent as "hi".
                ArticleComment response = await joinLifeService.SendCommentAsync(new ArticleAddCommentRequest(JoinLifeArticleItem.IdArticle, CommentText.Trim()));
                if (response != null)
                {
                    JoinLifeCommentItem item = new JoinLifeCommentItem(response, currentUser);
                    // The new comment is appended locally instead of reloading. CountComments is
                    // raised by one to match, since LoadMoreCommentsAsync compares it with
                    // ParentCommentsCount.
                    Comments.Add(item);
                    CommentText = string.Empty;
                    JoinLifeArticleItem.CountComments++;

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                    return item;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Runs on every path, including exceptions, so a failed send never blocks later
                // sends.
                isSubmitting = false;
            }
            return null;

        }

        /// <summary>
        /// Same flow as SendCommentAsync, but it also needs the id of the comment being answered
        /// and raises that comment's AnswerCount instead of the article's count.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || string.IsNullOrEmpty(commentId))
            {
                return null;
            }

            try
            {
                isSubmitting = true;
                ArticleAnswer response = await joinLifeService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                if (response != null)
                {
                    CommentText = string.Empty;
                    JoinLifeAnswerItem item = new JoinLifeAnswerItem(response, currentUser);
                    Comments.Add(item, true);
                    // The parent is looked up after the answer is added. If none is found, no
                    // count changes.
                    JoinLifeCommentItem parent = Comments.GetParentComment(item) as JoinLifeCommentItem;
                    if (parent != null) {
                        parent.AnswerCount++;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                    return item;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                isSubmitting = false;
            }
            return null;
        }

        /// <summary>
        /// Sets IsRefreshing around the reload. LoadCommentsAsync catches its own errors, so the
        /// flag is cleared even when the fetch fails.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializePageAsync();
            IsRefreshing = false;
        }

        /// <summary>
        /// Fetches only while fewer parent rows are loaded than the article reports. For example,
        /// 20 loaded of 35 requests the next page, while 35 of 35 does nothing. The page number is
        /// advanced before the request is made.
        /// </summary>
        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                if (JoinLifeArticleItem != null && Comments != null && Comments.ParentCommentsCount < JoinLifeArticleItem.CountComments)
                {
                    commentsRequest.IncrementPage();
                    IList<ArticleComment> response = await joinLifeService.GetCommentsAsync(commentsRequest);
                    if (response != null)
                    {
                        Comments.AddRange(response.Select(c => new JoinLifeCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers page through the parent comment's own AnswerRequest. Unlike top-level comments,
        /// its page is advanced only after a non-null response, so a failed fetch retries the same
        /// page. An unknown id or a missing request returns without a call.
        /// </summary>
        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                JoinLifeCommentItem comment = Comments.GetParentComment(commentId) as JoinLifeCommentItem;
                if (comment == null || comment.AnswerRequest == null)
                {
                    return;
                }
                IList<ArticleAnswer> response = await joinLifeService.GetAnswersAsync(comment.AnswerRequest);
                if (response != null)
                {
                    // The answers are added under that parent comment in one batch.
                    Comments.AddRange(response.Select(a => new JoinLifeAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                    comment.AnswerRequest.IncrementPage();
                }

            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Path sent with analytics events, e.g. FriendlyUrl "news" and title "T" give "news/T". A
        /// null FriendlyUrl yields "/T".
        /// </summary>
        private string GetTrackUrl() {
            return FriendlyUrl + "/" + JoinLifeArticleItem?.TitleContent;
        }

        /// <summary>
        /// The row is removed and CountComments lowered only when the server reports the deletion
        /// succeeded. A false result changes nothing.
        /// </summary>
        private async Task RemoveCommentAsync(JoinLifeCommentItem commentItem)
        {
            try
            {
                bool isDeleted = await joinLifeService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
                if (isDeleted)
                {
                    Comments.Remove(commentItem);
                    JoinLifeArticleItem.CountComments--;

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Toggles IsExpanded, then hands the same instance to ReplaceAnswer as both the old and
        /// the new item.
        /// </summary>
        private void ExpandOrContractAnswer(JoinLifeAnswerItem JoinLifeAnswerItem)
        {
            if (JoinLifeAnswerItem == null)
            {
                return;
            }
            JoinLifeAnswerItem.IsExpanded = !JoinLifeAnswerItem.IsExpanded;
            Comments.ReplaceAnswer(JoinLifeAnswerItem, JoinLifeAnswerItem);
        }

        /// <summary>
        /// Like RemoveCommentAsync, the local row changes only on a true result. Here the parent
        /// lookup runs after Remove, and a found parent has its AnswerCount lowered.
        /// </summary>
        private async Task RemoveAnswerAsync(JoinLifeAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }
            try
            {
                bool isDeleted = await joinLifeService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                if (isDeleted)
                {
                    Comments.Remove(answerItem);
                    JoinLifeCommentItem parent = Comments.GetParentComment(answerItem) as JoinLifeCommentItem;
                    if (parent != null)
                    {
                        parent.AnswerCount--;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Optimistic toggle: ILike and CountLikes change before the request, e.g. a liked comment
        /// with 5 likes becomes unliked with 4. If the request throws, the local change stays and
        /// only the exception is logged. The analytics event follows the new state.
        /// </summary>
        private async Task LikeCommentAsync(JoinLifeCommentItem joinLifeComment)
        {
            try
            {
                joinLifeComment.ILike = !joinLifeComment.ILike;
                joinLifeComment.CountLikes = joinLifeComment.ILike ? joinLifeComment.CountLikes + 1 : joinLifeComment.CountLikes - 1;
                await joinLifeService.SendLikeCommentAsync(new JoinLifeLikeCommentRequest(joinLifeComment.IdComment));
                if (joinLifeComment.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLikeComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlikeComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same toggle as LikeCommentAsync. Answers use the same like request, built from IdAnswer.
        /// </summary>
        private async Task LikeAnswerAsync(JoinLifeAnswerItem joinAnswer)
        {
            try
            {
                joinAnswer.ILike = !joinAnswer.ILike;
                joinAnswer.CountLikes = joinAnswer.ILike ? joinAnswer.CountLikes + 1 : joinAnswer.CountLikes - 1;
                await joinLifeService.SendLikeCommentAsync(new JoinLifeLikeCommentRequest(joinAnswer.IdAnswer));
                if (joinAnswer.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLikeComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlikeComment(GetTrackUrl(), JoinLifeArticleItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// On Android the sheet has a title and no cancel button; on other platforms it has a
        /// cancel button and no title. Owners are offered only delete, and others only report. The
        /// choice is matched against the same localized strings.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(JoinLifeCommentItem joinArticleCommentItem)
        {
            if (joinArticleCommentItem == null)
            {
                return;
            }

            try
            {
                string stringSelected;
                if (Device.RuntimePlatform == "Android")
                {
                    if (joinArticleCommentItem.IsOwner)
                    {
                        stringSelected = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        stringSelected = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);
                    }
                }
                else
                {
                    if (joinArticleCommentItem.IsOwner)
                    {
                        stringSelected = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        stringSelected = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
                    }
                }

                if (stringSelected == TextResources.is_feed_delete)
                {
                    // The confirmation dialog is shown on the main thread. Choosing yes starts
                    // RemoveCommentAsync without awaiting it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(
                            Navigation,
                            TextResources.delete,
                            TextResources.inet_articleComments_deleteInfo,
                            TextResources.confirm_yes,
                            TextResources.confirm_no,
                            (sender, e) =>
                            {
                                RemoveCommentAsync(joinArticleCommentItem).ConfigureAwait(false);
                            },
                            null,
                            TypePopupEnum.WARNING
                        );
                    });
                }
                else if (stringSelected == TextResources.is_feed_report)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToCommentReportPageAsync(joinArticleCommentItem);
                    });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Only delete is offered, whatever the ownership, and the removal is awaited directly with
        /// no confirmation dialog.
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(JoinLifeAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }

            try
            {
                string stringSelected;
                if (Device.RuntimePlatform == "Android")
                {
                    stringSelected = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                }
                else
                {
                    stringSelected = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                }

                if (stringSelected == TextResources.is_feed_delete)
                {
                    await RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The page is created once. Later reports update only IdComment on it, so the Title copied
        /// from this view model is the one present at creation.
        /// </summary>
        private async Task NavigateToCommentReportPageAsync(JoinLifeCommentItem commentItem)
        {
            try
            {
                if (zchReportCommentPage == null)
                {
                    zchReportCommentPage = new ZCHReportCommentPage
                    {
                        BindingContext = new ZCHReportCommentViewModel
                        {
                            Title = Title,
                            IdComment = commentItem.IdComment
                        }
                    };
                }
                else
                {
                    zchReportCommentPage.BindingContext.IdComment = commentItem.IdComment;
                }
                await PushAsync(zchReportCommentPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The command handlers start their async work and return at once. The result of
        /// ConfigureAwait(false) is discarded, so nothing waits on the task.
        /// </summary>
        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Does not send an answer itself; it only signals the view with the comment id, and the
        /// answer is later posted through SendAnswerAsync.
        /// </summary>
        private void SendAnswerCommentCommandHandler(string commentId)
        {
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        private void LoadMoreCommentsCommandHandler()
        {
            LoadMoreCommentsAsync().ConfigureAwait(false);
        }

        private void LoadMoreAnswersCommandHandler(string commentId)
        {
            LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        }

        private void OptionsCommentCommandHandler(JoinLifeCommentItem joinArticleCommentItem)
        {
            OpenOptionsCommentDialogAsync(joinArticleCommentItem).ConfigureAwait(false);
        }

        private void OptionsAnswerCommandHandler(JoinLifeAnswerItem joinArticleAnswerItem)
        {
            OpenOptionsAnswerDialogAsync(joinArticleAnswerItem).ConfigureAwait(false);
        }

        /// <summary>
        /// Synchronous, unlike the other handlers, since expanding only toggles local state.
        /// </summary>
        private void TextOverflowClickCommandHandler(JoinLifeAnswerItem joinArticleAnswerItem)
        {
            ExpandOrContractAnswer(joinArticleAnswerItem);
        }

        private void LikeCommentCommandHandler(JoinLifeCommentItem commentItem)
        {
            LikeCommentAsync(commentItem).ConfigureAwait(false);
        }

        private void LikeAnswerCommandHandler(JoinLifeAnswerItem answerItem)
        {
            LikeAnswerAsync(answerItem).ConfigureAwait(false);
        }
    }
}
