/*
 * Backs a fashion item's detail screen. It fetches the item and its pages of comments through the
 * fashion service, and it keeps top-level comments and their answers in one shared comment
 * collection. The public constructor stores the item and builds the comments request.
 * LoadDataAsync resets that request and refills the list, and LoadMoreCommentsAsync then advances
 * it page by page. Command handlers start the async methods without awaiting them, and most of
 * those methods catch and log their own exceptions. Like, comment and answer counters are adjusted
 * locally, and each send, like or successful delete fires an analytics event labelled with
 * GetTrackUrl's path.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Comun_Model = Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service;
using System.Collections.Generic;
using Comun_Utils = Brarovo.Solrivik.Comun.Utils;
using Comun_Pages = Brarovo.Solrivik.Comun.Pages;
using Comun_Localization = Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Service_Model = Brarovo.Solrivik.Service.Model;
using Service_Request = Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once when the object is created; every server call in this class goes through
        /// this instance.
        /// </summary>
        private readonly IFashionService fashionService = DependencyService.Get<IFashionService>();

        /// <summary>
        /// Shared setup for the public constructor: it creates all commands and the empty comment
        /// collection, and reads the signed-in user once so each comment and answer item can be
        /// built with it.
        /// </summary>
        private FashionDetailViewModel(string friendlyUrl) : base(null)
        {
            FriendlyUrl = friendlyUrl;

            OpenImageCommand = new Command<FashionImageItem>(OpenImageCommandHandler);
            RefreshDataCommand = new Command(RefreshDataCommandHandler);
            LikeCommand = new Command(LikeHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            OptionsCommand = new Command<FashionCommentItem>(OptionsCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            AnswerOptionsCommand = new Command<FashionAnswerItem>(AnswerOptionsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            TextOverflowClickCommand = new Command<FashionAnswerItem>(TextOverflowClickCommandHandler);

            gecoUser = Comun_Utils.Facades.Get<Services.IInetGecoUserService>().OwnUser;
            DetailCommentItems = new Comun_Model.CommentsObservableCollection();
        }
        /// <summary>
        /// fashionDetail must not be null, because its IdContent is read here to key the comments
        /// request and is read again by every later server call.
        /// </summary>
        public FashionDetailViewModel(FashionDetailBase fashionDetail, string friendlyUrl) : this(friendlyUrl)
        {
            DetailItem = fashionDetail;
            // This request holds the paging state for top-level comments. LoadDataAsync resets it,
            // and LoadMoreCommentsAsync advances it.
            commentsRequest = new Service.Request.ArticleCommentRequest(fashionDetail.IdContent);
        }
        #region Methods
        public async Task LoadDataAsync()
        {
            try
            {
                // Set before the first await, so DataLoaded becomes true even when the fetch
                // throws; the catch block sets it again.
                DataLoaded = true;

                var articleContent = await fashionService.GetDetailAsync(new Service.Request.FashionDetailRequest(DetailItem.IdContent));
                // The fetched content is applied to the existing DetailItem instead of assigning a
                // new object to the property.
                DetailItem.Reload(articleContent);

                DetailCommentItems.Clear();
                // Clearing the list and resetting the request together make a refresh start over
                // at the first page. Otherwise later LoadMoreComments calls would continue from
                // the page reached before the refresh.
                commentsRequest.Reset();

                var comments = await fashionService.GetCommentsAsync(commentsRequest);
                if (comments != null)
                {
                    // Each raw comment is wrapped with the current user and cast to the parent-row
                    // type the collection expects.
                    DetailCommentItems.AddRange(comments.Select(f => new FashionCommentItem(f, gecoUser)).ToList<Comun_Model.IParentCommentRow>());
                }
            }
            catch (Exception exception)
            {
                DataLoaded = true;
                log.WriteLine(exception);
            }
            finally
            {
                // Runs on success and on failure, so the IsRefreshing flag set by
                // RefreshDataCommandHandler is always cleared.
                IsRefreshing = false;
            }
        }
        /// <summary>
        /// Has no try/catch, so service exceptions reach the caller. A null commentText throws on
        /// Trim before any request is made. Returns null when the service returns null, but the
        /// analytics event is still sent.
        /// </summary>
        public async Task<Comun_Model.ICommentRow> SendCommentAsync(string commentText)
        {
            FashionCommentItem commentItemSent = null;
            var commentSent = await fashionService.SendCommentAsync(new Service.Request.FashionAddCommentRequest(DetailItem.IdContent, commentText.Trim()));
            if (commentSent != null)
            {
                commentItemSent = new FashionCommentItem(commentSent, gecoUser);
                DetailCommentItems.Add(commentItemSent);
                // Keeps the local total in step with the appended comment, so the paging check in
                // LoadMoreCommentsAsync stays balanced. For example, 10 loaded of 10 becomes 11 of
                // 11, and no extra page is requested.
                DetailItem.CountComments++;
            }
            GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), DetailItem.TitleContent);

            return commentItemSent;
        }
        /// <summary>
        /// Works like SendCommentAsync but for an answer under commentId. The new row is added with
        /// the collection's child-row flag, and the parent's AnswerCount is bumped only when the
        /// parent is found as a FashionCommentItem.
        /// </summary>
        public async Task<Comun_Model.ICommentRow> SendAnswerAsync(string commentId, string commentText)
        {
            FashionAnswerItem answerItem = null;
            var answerSent = await fashionService.SendAnswerToCommentAsync(new Service.Request.ArticleAddAnswerToCommentRequest(commentId, commentText.Trim()));
            if (answerSent != null)
            {
                answerItem = new FashionAnswerItem(answerSent, gecoUser);
                DetailCommentItems.Add(answerItem, true);
                if (DetailCommentItems.GetParentComment(answerItem) is FashionCommentItem comment)
                {
                    comment.AnswerCount++;
                }
            }
            GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), DetailItem.TitleContent);

            return answerItem;
        }
        /// <summary>
        /// The like state, icon and counter change before the request is sent. For example, IsLike
        /// false with CountLikes 4 becomes true and 5, and a second call returns it to false and 4.
        /// </summary>
        async Task SendLikeAsync()
        {
            DetailItem.IsLike = !DetailItem.IsLike;
            DetailItem.LikeImage = DetailItem.IsLike ? "ic_like_red.png" : "ic_like.png";
            DetailItem.CountLikes = DetailItem.IsLike ? DetailItem.CountLikes+1 : DetailItem.CountLikes-1;

            await fashionService.SendLikeAsync(new Service.Request.ArticleLikeRequest(DetailItem.IdContent));

            // Chooses the analytics event from the state after toggling, so a like and an unlike
            // report different events.
            if (DetailItem.IsLike)
            {
                GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), DetailItem.TitleContent);
            }
            else
            {
                GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), DetailItem.TitleContent);
            }
        }
        async Task LoadMoreCommentsAsync()
        {
            try
            {
                // A next page is requested only while fewer parent comments are loaded than the
                // item's total. For example, 20 loaded of 35 fetches the next page, and 35 of 35
                // does nothing. The page number is advanced before the fetch.
                if (DetailCommentItems != null && DetailCommentItems.ParentCommentsCount < DetailItem.CountComments)
                {
                    commentsRequest.IncrementPage();

                    var comments = await fashionService.GetCommentsAsync(commentsRequest);
                    if (comments != null)
                    {
                        DetailCommentItems.AddRange(comments.Select(f => new FashionCommentItem(f, gecoUser)).ToList<Comun_Model.IParentCommentRow>());
                    }
                }
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        /// <summary>
        /// Each parent comment carries its own AnswerRequest. Unlike top-level paging, its page is
        /// advanced only after a non-null result, so the first call fetches whatever page the
        /// request starts on. An unknown comment id, or a comment with no request, returns without
        /// any call.
        /// </summary>
        async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var comment = DetailCommentItems.GetParentComment(commentId) as FashionCommentItem;
                if (comment == null || comment.AnswerRequest == null)
                {
                    return;
                }

                var answers = await fashionService.GetAnswersAsync(comment.AnswerRequest);
                if (answers != null)
                {
                    // Answers are added as children of this specific parent, so they are grouped
                    // under it and not appended at the end.
                    DetailCommentItems.AddRange(answers.Select(a => new FashionAnswerItem(a, gecoUser)).ToList<Comun_Model.IChildCommentRow>(), comment, true);

                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        async Task RemoveCommentAsync(FashionCommentItem commentItem)
        {
            try
            {
                var result = await fashionService.RemoveCommentAsync(new Service.Request.ArticleRemoveCommentRequest(commentItem.IdComment));
                // The list and the counter change only when the service reports success; a false
                // result leaves everything as it was.
                if (result)
                {
                    DetailCommentItems.Remove(commentItem);
                    DetailItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), DetailItem.TitleContent);
                }
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        /// <summary>
        /// Mirrors RemoveCommentAsync for answers. The same remove-request type is sent, carrying
        /// the answer id, and a null item returns without a request.
        /// </summary>
        async Task RemoveAnswerAsync(FashionAnswerItem answerItem)
        {
            try
            {
                if (answerItem == null)
                {
                    return;
                }

                var result = await fashionService.RemoveAnswerAsync(new Service.Request.ArticleRemoveCommentRequest(answerItem.IdAnswer));
                if (result)
                {
                    DetailCommentItems.Remove(answerItem);

                    // The parent's AnswerCount is decremented only when a FashionCommentItem
                    // parent is found for the answer.
                    if (DetailCommentItems.GetParentComment(answerItem) is FashionCommentItem comment)
                    {
                        comment.AnswerCount--;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), DetailItem.TitleContent);
                }
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        /// <summary>
        /// Videos open a modal VideoPage whose view model receives the track URL, with the video
        /// path converted to a Uri. Images go to a platform image-viewer service when one is
        /// registered, along with the service's headers. Without such a service, a modal ImagePage
        /// is shown instead.
        /// </summary>
        async Task OpenImageAsync(FashionImageItem fashionImageItem)
        {
            if (fashionImageItem.IsVideo)
            {
                string trackUrl = GetTrackUrl();

                var videoPage = new VideoPage { BindingContext = new VideoViewModel(trackUrl) { VideoParameter = Comun_Utils.RouterUtils.GetUriFromPath(fashionImageItem.UrlVideo) } };

                await RootPage.Instance().ShowModalAsync(videoPage);
            }
            else
            {
                var imageViewerService = DependencyService.Get<IImageViewerService>();
                if (imageViewerService != null)
                {
                    imageViewerService.View(fashionImageItem.Url, fashionService.GetHeaders());
                }
                else
                {
                    await RootPage.Instance().ShowModalAsync(new Comun_Pages.ImagePage { BindingContext = new ImageViewModel(fashionImageItem.Url) });
                }
            }
        }
        /// <summary>
        /// Message name used with MessagingCenter by SendAnswerCommentCommandHandler; a subscriber
        /// must use this same string to receive the comment id.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        /// <summary>
        /// Comment owners are offered delete and everyone else report. On Android the sheet has a
        /// title and no cancel button, and on other platforms it has a cancel button and no title.
        /// Cancelling or dismissing returns text matching neither option, so nothing happens.
        /// </summary>
        async Task OpenOptionsDialogAsync(FashionCommentItem commentItem)
        {
            try
            {
                string action;
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (commentItem.IsOwner)
                        action = await Comun_Utils.AlertUtils.DisplayActionSheet(Comun_Localization.TextResources.is_feed_select_option, null, null, Comun_Localization.TextResources.is_feed_delete);
                    else
                        action = await Comun_Utils.AlertUtils.DisplayActionSheet(Comun_Localization.TextResources.is_feed_select_option, null, null, Comun_Localization.TextResources.is_feed_report);
                }
                else
                {
                    if (commentItem.IsOwner)
                        action = await Comun_Utils.AlertUtils.DisplayActionSheet(null, Comun_Localization.TextResources.cancel, null, Comun_Localization.TextResources.is_feed_delete);
                    else
                        action = await Comun_Utils.AlertUtils.DisplayActionSheet(null, Comun_Localization.TextResources.cancel, null, Comun_Localization.TextResources.is_feed_report);
                }


                if (action == Comun_Localization.TextResources.is_feed_report)
                {
                    // Navigation and the confirmation popup are posted to the main thread, because
                    // both touch the UI.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToCommentReportPageAsync(commentItem);
                    });
                }
                if (action == Comun_Localization.TextResources.is_feed_delete)
                {
                    // The popup's confirm callback receives only sender and event args, so the
                    // comment to delete is carried in this property until PopupRemoveCommentAction
                    // reads it.
                    CommentItemToDelete = commentItem;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(Navigation, Comun_Localization.TextResources.delete,
                              Comun_Localization.TextResources.inet_articleComments_deleteInfo,
                              Comun_Localization.TextResources.confirm_yes, Comun_Localization.TextResources.confirm_no,
                              PopupRemoveCommentAction, null, Comun_Utils.TypePopupEnum.WARNING);
                    });
                }
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Confirm callback of the delete popup; starts the removal of the stored comment without
        /// awaiting it.
        /// </summary>
        void PopupRemoveCommentAction(Object sender, EventArgs e)
        {
            RemoveCommentAsync(CommentItemToDelete).ConfigureAwait(false);
        }

        /// <summary>
        /// Answers only get a delete option. Choosing it removes the answer directly, without the
        /// confirmation popup that comments go through.
        /// </summary>
        async Task OpenOptionsDialogAsync(FashionAnswerItem answerItem)
        {
            try
            {
                string action;
                if (Device.RuntimePlatform == Device.Android)
                {
                    action = await Comun_Utils.AlertUtils.DisplayActionSheet(Comun_Localization.TextResources.is_feed_select_option, null, null, Comun_Localization.TextResources.is_feed_delete);
                }
                else
                {
                    action = await Comun_Utils.AlertUtils.DisplayActionSheet(null, Comun_Localization.TextResources.cancel, null, Comun_Localization.TextResources.is_feed_delete);
                }

                if (action == Comun_Localization.TextResources.is_feed_delete)
                {
                    await RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        /// <summary>
        /// The report page is created once and cached. Later reports reuse it and update only
        /// IdNewsComment, so Title keeps the value it had when the page was first built.
        /// </summary>
        async Task NavigateToCommentReportPageAsync(FashionCommentItem commentItem)
        {
            try
            {
                if (fashionReportCommentPage == null)
                {
                    fashionReportCommentPage = new FashionReportCommentPage
                    {
                        BindingContext = new FashionReportCommentViewModel
                        {
                            Title = this.Title,
                            IdNewsComment = commentItem.IdComment
                        }
                    };
                }
                else
                {
                    fashionReportCommentPage.BindingContext.IdNewsComment = commentItem.IdComment;
                }
                await PushAsync(fashionReportCommentPage);
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        /// <summary>
        /// Cached report page, created on the first report and reused afterwards.
        /// </summary>
        private Pages.FashionReportCommentPage fashionReportCommentPage;
        #endregion

        #region Helpers
        /// <summary>
        /// Get the content track url
        /// </summary>
        /// <returns>string</returns>
        public string GetTrackUrl()
        {
            // Builds the analytics path for the item. Each known DetailType sets a base path, a
            // lookup route and a suffix, and an unknown type leaves all three unset. Without
            // FriendlyUrl, the facade is asked for a friendly form of "/base/IdContent". With
            // FriendlyUrl, the result is simply FriendlyUrl + suffix + "/" + title.
            string trackUrl = string.Empty;
            string trackUrlSuffix = string.Empty;
            List<string> routes = new List<string>();
            switch (DetailItem.DetailType)
            {
                case FashionDetailType.Icon:
                    trackUrl = "/fashionworld/icon";
                    routes.Add("/fashionworld/icon");
                    trackUrlSuffix = "/icon";
                    break;
                case FashionDetailType.Trend:
                    trackUrl = "/fashionworld/hashtag";
                    routes.Add("/fashionworld/hashtag");
                    trackUrlSuffix = "/hashtag";
                    break;
                case FashionDetailType.News:
                    trackUrl = "/fashionworld/news";
                    routes.Add("/fashionworld/news");
                    trackUrlSuffix = "/news";
                    break;
            }
            
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                // For example, a News item with IdContent "42" gives "/fashionworld/news/42", with
                // routes "/fashionworld/news" and "/fashionworld".
                trackUrl = trackUrl + "/" + DetailItem?.IdContent;

                routes.Add("/fashionworld");

                var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(trackUrl, routes, DetailItem?.TitleContent);

                // When the facade returns the path unchanged, the id is swapped for the title. For
                // example, "/fashionworld/news/42" becomes "/fashionworld/news/spring-look".
                if (friendlyUrl.Equals(trackUrl))
                {
                    friendlyUrl = friendlyUrl.Replace(DetailItem?.IdContent, DetailItem?.TitleContent);
                }

                // Guarantees the type suffix is present. With no title it is appended at the end.
                // Otherwise it is inserted before "/title", so "/x/spring-look" becomes
                // "/x/news/spring-look".
                if (!friendlyUrl.Contains(trackUrlSuffix))
                {
                    if (string.IsNullOrEmpty(DetailItem?.TitleContent))
                    {
                        friendlyUrl += trackUrlSuffix;
                    }
                    else
                    {
                        friendlyUrl = friendlyUrl.Replace("/" + DetailItem?.TitleContent, trackUrlSuffix + "/" + DetailItem?.TitleContent);
                    }
                }

                return friendlyUrl;
            }

            // For example, FriendlyUrl "/moda" on a News item titled "spring-look" gives
            // "/moda/news/spring-look".
            return FriendlyUrl + trackUrlSuffix + "/" + DetailItem?.TitleContent;
        }
        #endregion

        #region Commands
        public ICommand RefreshDataCommand { get; }


        public ICommand LikeCommand { get; }


        public ICommand LoadMoreCommentsCommand { get; }


        public ICommand OptionsCommand { get; }


        public ICommand OpenImageCommand { get; set; }


        public ICommand SendAnswerCommentCommand { get; }


        public ICommand AnswerOptionsCommand { get; }


        public ICommand LoadMoreAnswersCommand { get; }


        public ICommand TextOverflowClickCommand { get; }


        /// <summary>
        /// Sets the flag before starting the load; LoadDataAsync clears it in its finally block.
        /// </summary>
        private void RefreshDataCommandHandler()
        {
            IsRefreshing = true;

            LoadDataAsync().ConfigureAwait(false);
        }

        private void LikeHandler()
        {
            SendLikeAsync().ConfigureAwait(false);
        }

        private void LoadMoreCommentsCommandHandler()
        {
            LoadMoreCommentsAsync().ConfigureAwait(false);
        }

        private void OptionsCommandHandler(FashionCommentItem commentItem)
        {
            OpenOptionsDialogAsync(commentItem).ConfigureAwait(false);
        }

        private void OpenImageCommandHandler(FashionImageItem fashionImageItem)
        {
            OpenImageAsync(fashionImageItem).ConfigureAwait(false);
        }

        private void SendAnswerCommentCommandHandler(string commentId)

        {
            // The comment id is sent as the message sender, so subscribers receive it typed as a
            // string.
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        private void AnswerOptionsCommandHandler(FashionAnswerItem answerItem)
        {
            OpenOptionsDialogAsync(answerItem).ConfigureAwait(false);
        }

        private void LoadMoreAnswersCommandHandler(string commentId)
        {
            LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        }
        
        /// <summary>
        /// newAnswerItem refers to the same instance as answerItem. IsExpanded is flipped on that
        /// instance, and ReplaceAnswer is then called with it in both positions.
        /// </summary>
        private void TextOverflowClickCommandHandler(FashionAnswerItem answerItem)
        {
            var newAnswerItem = answerItem;
            newAnswerItem.IsExpanded = !newAnswerItem.IsExpanded;
            DetailCommentItems.ReplaceAnswer(answerItem, newAnswerItem);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set true by RefreshDataCommandHandler and set false when LoadDataAsync finishes.
        /// </summary>
        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                SetProperty(ref this.isRefreshing, value);
            }
        }

        /// <summary>
        /// The signed-in user, read once at construction and passed into every comment and answer
        /// item this class creates.
        /// </summary>
        private Service.Model.GecoUser gecoUser;


        public FashionDetailBase DetailItem
        {
            get { return this.detailItem; }
            set
            {
                SetProperty(ref this.detailItem, value);
            }
        }

        /// <summary>
        /// When non-empty, GetTrackUrl uses it directly as the path prefix and skips the facade
        /// lookup.
        /// </summary>
        public string FriendlyUrl { get; set; }


        public Comun_Model.CommentsObservableCollection DetailCommentItems
        {
            get { return this.detailCommentItems; }
            set
            {
                SetProperty(ref this.detailCommentItems, value);
            }
        }

        /// <summary>
        /// Becomes true on the first load attempt, whether or not it succeeds. The setter raises no
        /// change notification.
        /// </summary>
        public bool DataLoaded { get; private set; }


        /// <summary>
        /// Holds the comment chosen for deletion between the options sheet and the popup's confirm
        /// callback.
        /// </summary>
        public FashionCommentItem CommentItemToDelete
        {
            get { return this.commentItemToDelete; }
            set
            {
                SetProperty(ref this.commentItemToDelete, value);
            }
        }


        public Action<object, ScrollToPosition> ScrollToItem { get; set; }

        public double HeaderHeight
        {
            get { return this.headerHeight; }
            set
            {
                SetProperty(ref this.headerHeight, value);
            }
        }

        public bool IsCurrentElement
        {
            get { return this.isCurrentElement; }
            set
            {
                SetProperty(ref this.isCurrentElement, value);
            }
        }

        /// <summary>
        /// Paging state for top-level comments, created in the public constructor from the item's
        /// IdContent.
        /// </summary>
        private Service.Request.ArticleCommentRequest commentsRequest;
        private bool isRefreshing;
        private FashionDetailBase detailItem;
        private Comun_Model.CommentsObservableCollection detailCommentItems;
        private FashionCommentItem commentItemToDelete;
        private double headerHeight;
        private bool isCurrentElement;

        #endregion
    }
}
