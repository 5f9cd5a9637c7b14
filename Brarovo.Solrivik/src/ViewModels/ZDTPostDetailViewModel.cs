/*
 * A view model for a post's detail page. It loads the post's comments page by page, loads answers
 * per comment, and lets the current user add, like, delete and report comments and answers.
 * Service responses are wrapped as ZDTCommentItem or ZDTAnswerItem rows in Comments. Successful
 * sends and removals also adjust counters on ZDTPostItem or the parent comment and log an
 * analytics event with the URL from GetTrackUrl. Bound commands start the async methods without
 * awaiting them, and each method catches and logs its own exceptions. commentsRequest is shared
 * paging state: LoadCommentsAsync resets it and LoadMoreCommentsAsync advances it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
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
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZDTPostDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// MessagingCenter key used by SendAnswerCommentCommandHandler; the comment id travels as
        /// the message sender, so subscribers on this key receive the id of the comment being
        /// answered.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        #region Atributos

        private readonly IZDTService zdtService = DependencyService.Get<IZDTService>();
        /// <summary>
        /// Paging state for top-level comments, built from the post id in the public constructors
        /// and reused for every comments request of this instance.
        /// </summary>
        private readonly ZDTCommentRequest commentsRequest;

        /// <summary>
        /// Created on the first report and reused afterwards; only the comment id in its binding
        /// context changes between reports.
        /// </summary>
        private ZDTReportCommentPage zdtReportCommentPage;
        /// <summary>
        /// Passed to every comment and answer item so each row is built against the signed-in user.
        /// </summary>
        private readonly GecoUser currentUser;

        /// <summary>
        /// Blocks a second send while one is awaiting the service; SendCommentAsync and
        /// SendAnswerAsync share it, so a comment and an answer cannot be in flight together.
        /// </summary>
        private bool isSubmitting = false;
        private bool isResfreshing = false;
        private string userImage;
        private string commentText;
        private ZDTPostItem zdtPostItem;

        private CommentsObservableCollection _comments;
        private string logoNavigationBar;
        /// <summary>
        /// Becomes true after the first successful comments load; nothing here sets it back to
        /// false, so a refresh keeps it true.
        /// </summary>
        private bool isCommentsLoaded = false;

        #endregion

        #region Propiedades

        /// <summary>
        /// When set, GetTrackUrl builds the analytics URL from this prefix and the post title
        /// instead of resolving routes.
        /// </summary>
        public string FriendlyUrl { get; set; }

        public bool IsRefreshing
        {
            set => SetProperty(ref isResfreshing, value);
            get => isResfreshing;
        }

        public string UserImage
        {
            set => SetProperty(ref userImage, value);
            get => userImage;
        }

        public string CommentText
        {
            set => SetProperty(ref commentText, value);
            get => commentText;
        }

        public ZDTPostItem ZDTPostItem
        {
            set => SetProperty(ref zdtPostItem, value);
            get => zdtPostItem;
        }

        public CommentsObservableCollection Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        public string LogoNavigationBar
        {
            set => SetProperty(ref logoNavigationBar, value);
            get => logoNavigationBar;
        }

        public bool IsCommentsLoaded
        {
            get => isCommentsLoaded;
            set => SetProperty(ref isCommentsLoaded, value);
        }

        #endregion Properties

        #region Commands

        public ICommand RefreshCommand { get; }

        public ICommand SendAnswerCommentCommand { get; }

        public ICommand LoadMoreCommentsCommand { get; }

        public ICommand LoadMoreAnswersCommand { get; }

        public ICommand OptionsCommentCommand { get; }

        public ICommand OptionsAnswerCommand { get; }

        public ICommand TextOverflowClickCommand { get; }

        public ICommand LikeCommentCommand { get; set; }

        public ICommand LikeAnswerCommand { get; set; }

        #endregion

        #region Constructores

        /// <summary>
        /// Shared setup for both public constructors, which chain here. Commands and the empty
        /// Comments collection exist before any request is built. If no login data is stored, the
        /// null-conditional access passes null to GetUrlImageProfile.
        /// </summary>
        private ZDTPostDetailViewModel() : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<ZDTCommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<ZDTAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<ZDTAnswerItem>(TextOverflowClickCommandHandler);
            LikeCommentCommand = new Command<ZDTCommentItem>(LikeCommentCommandHandler);
            LikeAnswerCommand = new Command<ZDTAnswerItem>(LikeAnswerCommandHandler);

            Comments = new CommentsObservableCollection();
            currentUser = Facades.Get<IInetGecoUserService>().OwnUser;

            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>
                (PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);

            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.ZDT["imageNavigationBar"].ToString());
        }

        /// <summary>
        /// With only an id, ZDTPostItem stays null until assigned through the property, and the
        /// send, paging and tracking paths read it.
        /// </summary>
        public ZDTPostDetailViewModel(string zdtPostId) : this()
        {
            commentsRequest = new ZDTCommentRequest(zdtPostId);
        }

        /// <summary>
        /// Chains with zdtPostItem.IdArticle, so the item must not be null; the backing field is
        /// set directly, so no change notification is raised.
        /// </summary>
        public ZDTPostDetailViewModel(ZDTPostItem zdtPostItem) : this(zdtPostItem.IdArticle)
        {
            this.zdtPostItem = zdtPostItem;
        }

        #endregion Constructores

        #region Methods

        /// <summary>
        /// Page entry point, also reused by RefreshAsync, so every refresh reloads comments from
        /// the first page.
        /// </summary>
        public async Task InitializePageAsync()
        {
            await LoadCommentsAsync();
        }

        private async Task LoadCommentsAsync()
        {
            try
            {
                // The list is cleared and the request rewound before fetching, so after a load
                // Comments holds only the first page.
                Comments?.Clear();
                commentsRequest.Reset();
                var response = await zdtService.GetCommentsAsync(commentsRequest);

                // A null response leaves the list empty and IsCommentsLoaded unchanged; exceptions
                // are logged and swallowed, so awaiting callers always complete normally.
                if (response != null)
                {
                    // ToList<IParentCommentRow> upcasts each new item so the list matches the
                    // parent-row type AddRange receives.
                    Comments.AddRange(response
                        .Select(c => new ZDTCommentItem(c, currentUser))
                        .ToList<IParentCommentRow>());
                    IsCommentsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns the new row, or null when the text is empty or whitespace, a send is already
        /// running, the service returns null, or the call throws.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting) return null;

            try
            {
                isSubmitting = true;
                // Text is trimmed before sending, so "  hello  " is posted as "hello".
                var response = await zdtService.SendCommentAsync(new ArticleAddCommentRequest(ZDTPostItem.IdArticle, CommentText.Trim()));
                if (response != null)
                {
                    var comment = new ZDTCommentItem(response, currentUser);
                    // The row is appended and both post counters rise by one, so a post with 3
                    // comments and 10 reactions shows 4 and 11.
                    Comments.Add(comment);
                    CommentText = string.Empty;
                    ZDTPostItem.CountComments++;
                    ZDTPostItem.CountReactions++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), ZDTPostItem?.TitleContent);                    
                    return comment;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Runs on success, null response and exception alike, so a failed send never
                // leaves later sends blocked.
                isSubmitting = false;
            }

            return null;
        }

        /// <summary>
        /// Same guards and flow as SendCommentAsync, plus a required parent id. An answer changes
        /// the parent comment's AnswerCount, not the post counters.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (string.IsNullOrWhiteSpace(CommentText)
                || isSubmitting
                || string.IsNullOrEmpty(commentId)) return null;

            try
            {
                isSubmitting = true;
                var response = await zdtService.SendAnswerToCommentAsync(
                        new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                if (response != null)
                {
                    CommentText = string.Empty;
                    var answer = new ZDTAnswerItem(response, currentUser);
                    // The parent lookup runs after the answer is in the collection; if it does not
                    // yield a ZDTCommentItem, no count changes.
                    Comments.Add(answer, true);
                    var zDTParentComment = Comments.GetParentComment(answer) as ZDTCommentItem;
                    if (zDTParentComment != null)
                    {
                        zDTParentComment.AnswerCount++;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), ZDTPostItem?.TitleContent);                    
                    return answer;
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
        /// IsRefreshing always returns to false, because LoadCommentsAsync catches every exception
        /// inside its own try.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializePageAsync();
            IsRefreshing = false;
        }

        /// <summary>
        /// Fetches only while fewer parent comments are loaded than the post reports. With 20 of 45
        /// loaded, the next page is requested; at 45 of 45 no request is made.
        /// </summary>
        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                if (ZDTPostItem != null
                    && Comments != null
                    && Comments.ParentCommentsCount < ZDTPostItem.CountComments)
                {
                    commentsRequest.IncrementPage();
                    var response = await zdtService.GetCommentsAsync(commentsRequest);
                    if (response != null)
                    {
                        Comments.AddRange(response
                            .Select(c => new ZDTCommentItem(c, currentUser))
                            .ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers page per comment through that comment's own AnswerRequest. Unlike the comments
        /// paging, the page advances only after a non-null response. An unknown id or a comment
        /// without an AnswerRequest returns silently.
        /// </summary>
        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var comment = Comments.GetParentComment(commentId) as ZDTCommentItem;
                if (comment == null || comment.AnswerRequest == null) return;

                var response = await zdtService.GetAnswersAsync(comment.AnswerRequest);
                if (response != null)
                {
                    // Answers are attached under the given parent comment rather than appended as
                    // top-level rows.
                    Comments.AddRange(response
                        .Select(a => new ZDTAnswerItem(a, currentUser))
                        .ToList<IChildCommentRow>(), comment, true);
                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds the URL sent with analytics events. Without FriendlyUrl, the facade resolves the
        /// article path against three routes, ordered from most to least specific. If it returns
        /// the path unchanged, the id segment is replaced by the title, so id "123" with title
        /// "Hola" becomes "/zaradearteam/instants/post/Hola". With FriendlyUrl "/x" the result is
        /// "/x/Hola".
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                string url = "/zaradearteam/instants/post" + "/" + ZDTPostItem?.IdArticle;
                var routes = new System.Collections.Generic.List<string> {
                    "/zaradearteam/instants/post",
                    "/zaradearteam/instants",
                    "/zaradearteam"
                };

                string trackUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, ZDTPostItem?.TitleContent);
                if (trackUrl.Equals(url))
                {
                    trackUrl = trackUrl.Replace(ZDTPostItem?.IdArticle, ZDTPostItem?.TitleContent);
                }

                return trackUrl;
            }

            return $"{FriendlyUrl}/{ZDTPostItem?.TitleContent}";
        }

        /// <summary>
        /// The row and both post counters change only when the service confirms the removal,
        /// mirroring the increments in SendCommentAsync.
        /// </summary>
        private async Task RemoveCommentAsync(ZDTCommentItem commentItem)
        {
            try
            {
                bool eliminate = await zdtService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
                if (eliminate)
                {
                    Comments.Remove(commentItem);
                    ZDTPostItem.CountComments--;
                    ZDTPostItem.CountReactions--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), ZDTPostItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Toggles the expanded state and hands the same item to ReplaceAnswer as both the old and
        /// new value, so the collection swaps the row for itself and picks up the new state. No
        /// server call is made.
        /// </summary>
        private void ExpandOrContractAnswer(ZDTAnswerItem zdtAnswerItem)
        {
            if (zdtAnswerItem == null) return;

            zdtAnswerItem.IsExpanded = !zdtAnswerItem.IsExpanded;
            Comments.ReplaceAnswer(zdtAnswerItem, zdtAnswerItem);
        }

        /// <summary>
        /// The parent lookup happens after Remove, so the parent's AnswerCount drops only if
        /// GetParentComment still resolves the removed answer to a ZDTCommentItem.
        /// </summary>
        private async Task RemoveAnswerAsync(ZDTAnswerItem answerItem)
        {
            if (answerItem == null) return;

            try
            {
                bool eliminate = await zdtService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                if (eliminate)
                {
                    Comments.Remove(answerItem);
                    var zDTParentComment = Comments.GetParentComment(answerItem) as ZDTCommentItem;
                    if (zDTParentComment != null)
                    {
                        zDTParentComment.AnswerCount--;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), ZDTPostItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The like state and count change locally before the request: ILike false with 4 likes
        /// becomes true with 5. The same request is sent for like and unlike, and the new ILike
        /// value picks the analytics event. If the call throws, the local change stays and the
        /// exception is logged.
        /// </summary>
        private async Task LikeCommentAsync(ZDTCommentItem zDTComment)
        {
            try
            {
                zDTComment.ILike = !zDTComment.ILike;
                zDTComment.CountLikes = zDTComment.ILike ? zDTComment.CountLikes + 1 : zDTComment.CountLikes - 1;

                await zdtService.SendLikeCommentAsync(new ZDTLikeCommentRequest(zDTComment.IdComment));

                if (zDTComment.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLikeComment(GetTrackUrl(), ZDTPostItem?.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlikeComment(GetTrackUrl(), ZDTPostItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same optimistic toggle as LikeCommentAsync, sent through the comment-like request using
        /// the answer's id.
        /// </summary>
        private async Task LikeAnswerAsync(ZDTAnswerItem zDTAnswer)
        {
            try
            {
                zDTAnswer.ILike = !zDTAnswer.ILike;
                zDTAnswer.CountLikes = zDTAnswer.ILike ? zDTAnswer.CountLikes + 1 : zDTAnswer.CountLikes - 1;

                await zdtService.SendLikeCommentAsync(new ZDTLikeCommentRequest(zDTAnswer.IdAnswer));

                if (zDTAnswer.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLikeComment(GetTrackUrl(), ZDTPostItem?.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlikeComment(GetTrackUrl(), ZDTPostItem?.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// On Android the sheet has a title and no cancel button; on other platforms it has a
        /// cancel button and no title. Owners are offered delete, others report. The choice is
        /// matched against the localized strings, so cancel or dismissal does nothing.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(ZDTCommentItem zdtArticleCommentItem)
        {
            if (zdtArticleCommentItem == null) return;

            try
            {
                string response;
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (zdtArticleCommentItem.IsOwner)
                    {
                        response = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null,
                            TextResources.is_feed_delete);
                    }
                    else
                    {
                        response = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null,
                            TextResources.is_feed_report);
                    }
                }
                else
                {
                    if (zdtArticleCommentItem.IsOwner)
                    {
                        response = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null,
                            TextResources.is_feed_delete);
                    }
                    else
                    {
                        response = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null,
                            TextResources.is_feed_report);
                    }
                }

                if (response == TextResources.is_feed_delete)
                {
                    // Dispatched to the main thread and not awaited, so this method returns before
                    // the popup closes, and errors inside the lambda are outside this try.
                    // Confirming starts RemoveCommentAsync without awaiting it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(Navigation, TextResources.delete,
                            TextResources.inet_articleComments_deleteInfo,
                            TextResources.confirm_yes, TextResources.confirm_no,
                            (sender, e) => RemoveCommentAsync(zdtArticleCommentItem).ConfigureAwait(false),
                            null, TypePopupEnum.WARNING);
                    });
                }
                else if (response == TextResources.is_feed_report)
                {
                    // Also dispatched without waiting; the report page opens after this method has
                    // returned.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToCommentReportPageAsync(zdtArticleCommentItem);
                    });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers offer delete only, whatever their ownership, and choosing it removes the answer
        /// at once, without the confirmation popup used for comments.
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(ZDTAnswerItem answerItem)
        {
            if (answerItem == null) return;

            try
            {
                string response;
                if (Device.RuntimePlatform == Device.Android)
                {
                    response = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null,
                        TextResources.is_feed_delete);
                }
                else
                {
                    response = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null,
                        TextResources.is_feed_delete);
                }

                if (response == TextResources.is_feed_delete)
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
        /// The page's Title comes from the first report and is kept on reuse; only IdComment is
        /// updated before each push.
        /// </summary>
        private async Task NavigateToCommentReportPageAsync(ZDTCommentItem commentItem)
        {
            try
            {
                if (zdtReportCommentPage == null)
                {
                    zdtReportCommentPage = new ZDTReportCommentPage
                    {
                        BindingContext = new ZDTReportCommentViewModel { Title = Title, IdComment = commentItem.IdComment }
                    };
                }
                else
                {
                    zdtReportCommentPage.BindingContext.IdComment = commentItem.IdComment;
                }
                await PushAsync(zdtReportCommentPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Commands run synchronously, so each handler starts its async method and drops the task;
        /// ConfigureAwait(false) has no effect when nothing awaits the task. Failures are logged
        /// inside the started methods.
        /// </summary>
        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Makes no server call: it publishes the comment id so the view can open the keyboard, and
        /// the answer itself is sent through SendAnswerAsync.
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

        private void OptionsCommentCommandHandler(ZDTCommentItem zdtArticleCommentItem)
        {
            OpenOptionsCommentDialogAsync(zdtArticleCommentItem).ConfigureAwait(false);
        }

        private void OptionsAnswerCommandHandler(ZDTAnswerItem zdtArticleAnswerItem)
        {
            OpenOptionsAnswerDialogAsync(zdtArticleAnswerItem).ConfigureAwait(false);
        }

        /// <summary>
        /// Synchronous because expanding or collapsing an answer only changes local state.
        /// </summary>
        private void TextOverflowClickCommandHandler(ZDTAnswerItem zdtArticleAnswerItem)
        {
            ExpandOrContractAnswer(zdtArticleAnswerItem);
        }

        private void LikeCommentCommandHandler(ZDTCommentItem commentItem)
        {
            LikeCommentAsync(commentItem).ConfigureAwait(false);
        }

        private void LikeAnswerCommandHandler(ZDTAnswerItem answerItem)
        {
            LikeAnswerAsync(answerItem).ConfigureAwait(false);
        }

        #endregion
    }
}
