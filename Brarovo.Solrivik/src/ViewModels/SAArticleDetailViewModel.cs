/*
 * Drives an article detail screen. It loads one article and its comment thread through an injected
 * article service, exposes them as bindable properties, and turns UI commands into comment,
 * answer, like and media actions. The constructors only build the request objects, so
 * InitializePageAsync must be called to load anything: it awaits the article, then starts the
 * first comments page without awaiting it. Comments is one shared collection holding parent
 * comments and their answers; the send, load-more and remove methods add or remove rows there and
 * keep counters on SAArticleItem or on the parent comment in step. The isSubmitting and
 * mediaIsOpening flags block overlapping submits and media openings, and successful actions report
 * analytics events keyed by GetTrackUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.ViewModels;
using static Brarovo.Solrivik.Services.FriendlyUrlsGoogleAnalyticsFacade;
using static Brarovo.Solrivik.Comun.Services.ConfigurationFacade;
using static Brarovo.Solrivik.Comun.Services.PreferencesServiceFacade;
using static Brarovo.Solrivik.Comun.Utils.RouterUtils;
using static Brarovo.Solrivik.Comun.Utils.PreferencesKeys;
using static Brarovo.Solrivik.Comun.Utils.AlertUtils;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    public class SAArticleDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// MessagingCenter message name used by SendAnswerCommentCommandHandler; the payload sent
        /// with it is the comment id, and subscribers must register with this same string.
        /// </summary>
        public const String OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        /// <summary>
        /// DependencyService.Get returns a shared global instance by default, so the SiteId set in
        /// the private constructor applies to that shared service object.
        /// </summary>
        readonly IArticleGecoService articleGecoService = DependencyService.Get<IArticleGecoService>();
        /// <summary>
        /// Built from the article id by both public constructors and reused for every article load,
        /// including refreshes.
        /// </summary>
        readonly ArticleRequest saArticleRequest;
        /// <summary>
        /// Carries the paging state for parent comments: LoadCommentsAsync resets it and
        /// LoadMoreCommentsAsync advances it one page per call.
        /// </summary>
        readonly ArticleCommentRequest commentsRequest;
        /// <summary>
        /// Captured once at construction and passed to every comment and answer item built here.
        /// </summary>
        readonly GecoUser currentUser;

        /// <summary>
        /// Set while a comment or answer is being posted, so a second tap returns null instead of
        /// posting twice; each send method clears it in its finally block.
        /// </summary>
        bool isSubmitting;
        /// <summary>
        /// Set while an image or video page is being opened and cleared 500 ms after the attempt
        /// ends, so quick repeated taps open only one viewer.
        /// </summary>
        bool mediaIsOpening;
        bool isResfreshing;
        String userImage;
        String commentText;
        /// <summary>
        /// Optional base path; when set, GetTrackUrl appends the article title to it instead of
        /// building a route.
        /// </summary>
        string friendlyUrl = null;

        SAArticleItem saArticleItem = null;
        IEnumerable<SACollectionSectionItem> saCollectionSectionItems = null;
        CommentsObservableCollection _comments = null;

        ObservableCollection<SAArticleSectionItem> sections = null;

        /// <summary>
        /// Plain backing field with no SetProperty call, so unlike the other properties, setting it
        /// raises no change notification.
        /// </summary>
        public string FriendlyUrl
        {
            get { return friendlyUrl; }
            set { friendlyUrl = value; }
        }
        public bool IsRefreshing { get => isResfreshing; set => SetProperty(ref isResfreshing, value); }

        public String UserImage { get => userImage; set => SetProperty(ref userImage, value); }

        public String CommentText { get => commentText; set => SetProperty(ref commentText, value); }

        public SAArticleItem SAArticleItem { get => saArticleItem; set => SetProperty(ref saArticleItem, value); }

        public IEnumerable<SACollectionSectionItem> SACollectionSectionItems { get => saCollectionSectionItems; set => SetProperty(ref saCollectionSectionItems, value); }

        public CommentsObservableCollection Comments { get => _comments; set => SetProperty(ref _comments, value); }

        public ObservableCollection<SAArticleSectionItem> Sections { get => sections; set => SetProperty(ref sections, value); }

        public ICommand RefreshCommand { get; }

        public ICommand SendAnswerCommentCommand { get; }

        public ICommand LoadMoreCommentsCommand { get; }

        public ICommand LoadMoreAnswersCommand { get; }

        public ICommand OptionsCommentCommand { get; }

        public ICommand OptionsAnswerCommand { get; }

        public ICommand TextOverflowClickCommand { get; }

        public ICommand MediaTappedCommand { get; }

        public ICommand LikeArticleCommand { get; set; }

        public ICommand MainMediaTappedCommand { get; }

        /// <summary>
        /// Shared setup for both public constructors: sets the service site id, wires each command
        /// to its handler, creates an empty comment collection and reads the own user. The profile
        /// image URL comes from login data stored in preferences, and the ?. passes null to
        /// GetUrlImageProfile when no login data is stored.
        /// </summary>
        private SAArticleDetailViewModel() : base(null)
        {
            articleGecoService.SiteId = SiteHeadersGlobals.SAValue;
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<String>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<String>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<SACommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<SAAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<SAAnswerItem>(TextOverflowClickCommandHandler);
            MediaTappedCommand = new Command<SAMediaItemSectionSelection>(MediaTappedCommandHandler);
            LikeArticleCommand = new Command(LikeArticleCommandHandler);
            MainMediaTappedCommand = new Command(MainMediaTappedCommandHandler);

            Comments = new CommentsObservableCollection();
            currentUser = Facades.Get<Services.IInetGecoUserService>().OwnUser;
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<Service.Model.User>(Enviroment, LOGIN_DATA)?.UrlFoto);
        }

        /// <summary>
        /// Only the id is known here, so SAArticleItem stays null until LoadSAArticleAsync creates
        /// it from the fetched content.
        /// </summary>
        public SAArticleDetailViewModel(String saArticleId) : this()
        {
            saArticleRequest = new ArticleRequest(saArticleId);
            commentsRequest = new ArticleCommentRequest(saArticleId);
        }

        /// <summary>
        /// Keeps the given item, which LoadSAArticleAsync later reloads in place rather than
        /// replacing, so bindings to this object stay valid.
        /// </summary>
        public SAArticleDetailViewModel(SAArticleItem saArticleItem) : this()
        {
            saArticleRequest = new ArticleRequest(saArticleItem.IdArticle);
            commentsRequest = new ArticleCommentRequest(saArticleItem.IdArticle);
            this.SAArticleItem = saArticleItem;
        }

        /// <summary>
        /// Returns null when the text is blank, a submit is already running, the service returns
        /// null, or any exception is caught and logged. On success it appends the new comment to
        /// Comments, clears the input, bumps the article's comment count and returns the new row.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            if (String.IsNullOrWhiteSpace(CommentText) || isSubmitting)
            {
                return null;
            }
            try
            {
                // Set inside the try so the finally block clears it even when the service call
                // throws.
                isSubmitting = true;
                ArticleComment articleComment = await articleGecoService.SendCommentAsync(
                    new ArticleAddCommentRequest(
                        SAArticleItem.IdArticle,
                        CommentText.Trim()));

                if(articleComment != null)
                {
                    SACommentItem saCommentItem = new SACommentItem(articleComment, currentUser);
                    Comments.Add(saCommentItem);
                    // Cleared only on success, so a failed post keeps the typed text for another
                    // attempt.
                    CommentText = String.Empty;
                    // Keeps the LoadMoreCommentsAsync check ParentCommentsCount < CountComments in
                    // step with the added row: with 10 loaded and a count of 10, both become 11
                    // and no extra page is requested.
                    this.SAArticleItem.CountComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), this.SAArticleItem.TitleContent);
                    return saCommentItem;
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

        /// <summary>
        /// Same gates as SendCommentAsync, plus an empty commentId. The reply is posted against
        /// that comment id, and on success the answer is added to Comments and its parent comment's
        /// AnswerCount is raised.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(String commentId)
        {
            if (String.IsNullOrWhiteSpace(CommentText) || isSubmitting || String.IsNullOrEmpty(commentId))
            {
                return null;
            }
            try
            {
                isSubmitting = true;
                ArticleAnswer articleAnswer = await articleGecoService.SendAnswerToCommentAsync(
                        new ArticleAddAnswerToCommentRequest(
                            commentId,
                            CommentText.Trim()));

                if (articleAnswer != null)
                {
                    CommentText = String.Empty;
                    SAAnswerItem saAnswerItem = new SAAnswerItem(articleAnswer, currentUser);
                    // The parent lookup below runs after this add and resolves the parent from the
                    // answer item itself.
                    Comments.Add(saAnswerItem, true);
                    SACommentItem saCommentItem = Comments.GetParentComment(saAnswerItem) as SACommentItem;
                    // When no parent SACommentItem is found, the answer stays in the list but no
                    // counter changes.
                    if (saCommentItem != null)
                    {
                        saCommentItem.AnswerCount++;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), this.SAArticleItem.TitleContent);
                    return saAnswerItem;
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

        /// <summary>
        /// Reads the category id from the SA configuration, which must be a Dictionary&lt;string,
        /// object&gt; holding a string under collectionCategoryId; otherwise the casts throw and
        /// the error is only logged. A null category or null SubCategories makes Select yield null,
        /// and the ObservableCollection constructor throws ArgumentNullException on it, so
        /// SACollectionSectionItems keeps its previous value.
        /// </summary>
        async Task LoadSACollectionsSectionsAsync()
        {
            try
            {
                string saCollectionCategoryId = (string)((Dictionary<string, object>)Configuration.SA)["collectionCategoryId"];

                var catecory = await articleGecoService.GetCollectionCategoriesAsync(new CollectionCategoryRequest(saCollectionCategoryId));

                SACollectionSectionItems = new ObservableCollection<SACollectionSectionItem>(catecory?.SubCategories?.Select(c => new SACollectionSectionItem(c)));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// The returned task completes once the article is loaded. Comments keep loading in the
        /// background, and their errors are logged inside LoadCommentsAsync. RefreshAsync reuses
        /// this same path.
        /// </summary>
        public async Task InitializePageAsync()
        {
            await LoadSAArticleAsync();
            LoadCommentsAsync().ConfigureAwait(false);
        }
        
        /// <summary>
        /// Fetches the article, then either reloads the existing SAArticleItem or creates one, and
        /// republishes its Sections. A failure is logged and leaves the previous article state
        /// untouched.
        /// </summary>
        private async Task LoadSAArticleAsync()
        {
            try
            {
                ArticleContent articleContent = await articleGecoService.GetArticleAsync(this.saArticleRequest);
                if(this.SAArticleItem != null)
                {
                    this.SAArticleItem.Reload(articleContent);
                }else
                {
                    this.SAArticleItem = new SAArticleItem(articleContent);
                }
                Sections = this.SAArticleItem.Sections;

            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // Runs after success or failure alike. The collections load is not awaited, and
                // the page view is recorded when it finishes; after a failed article load, the
                // title passed is null through SAArticleItem?.
                LoadSACollectionsSectionsAsync().ContinueWith(t =>
                {
                    GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), SAArticleItem?.TitleContent));
                });
            }
        }

        /// <summary>
        /// Starts again from the first page: it clears the list and resets the request before
        /// fetching. The list is therefore empty while the request runs, and it stays empty if the
        /// fetch fails or returns null.
        /// </summary>
        private async Task LoadCommentsAsync()
        {
            try
            {
                Comments?.Clear();
                this.commentsRequest.Reset();
                IList<ArticleComment> not_received_comments = await articleGecoService.GetCommentsAsync(this.commentsRequest);
                if (not_received_comments != null)
                {
                    Comments.AddRange(not_received_comments.Select(c => new SACommentItem(c, currentUser)).ToList<IParentCommentRow>());
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Because InitializePageAsync does not await the comments, the refresh indicator turns off
        /// once the article is loaded, possibly before the comments arrive.
        /// </summary>
        private async Task RefreshAsync()
        {
            this.IsRefreshing = true;
            await InitializePageAsync();
            this.IsRefreshing = false;
        }

        /// <summary>
        /// Requests the next page only while fewer parent comments are shown than the article
        /// reports. With CountComments 25 and 13 shown, the page is advanced and fetched; once 25
        /// are shown, nothing is requested. Answers do not count toward ParentCommentsCount.
        /// </summary>
        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                if (SAArticleItem != null && Comments != null && Comments.ParentCommentsCount < SAArticleItem.CountComments)
                {
                    this.commentsRequest.IncrementPage();
                    IList<ArticleComment> not_received_comments = await articleGecoService.GetCommentsAsync(this.commentsRequest);
                    if (not_received_comments != null)
                    {
                        Comments.AddRange(not_received_comments
                            .Select(c => new SACommentItem(c, currentUser)).ToList<IParentCommentRow>()
                        );
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Finds the parent by id and skips the call when the comment is missing or has no
        /// AnswerRequest. New answers are appended under that comment.
        /// </summary>
        private async Task LoadMoreAnswersAsync(String commentId)
        {
            try
            {
                SACommentItem comment = Comments.GetParentComment(commentId) as SACommentItem;
                if (comment == null || comment.AnswerRequest == null)
                {
                    return;
                }
                IList<ArticleAnswer> not_received_answers = await articleGecoService.GetAnswersAsync(comment.AnswerRequest);
                if (not_received_answers != null)
                {
                    Comments.AddRange(
                        not_received_answers.Select(a => new SAAnswerItem(a, currentUser)).ToList<IChildCommentRow>(),
                        comment,
                        true
                    );
                    // The page advances only after a non-null response, so a failed or null fetch
                    // asks for the same page on the next call.
                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Deletes on the server first. The row and the article's comment count are changed only
        /// when the service reports true; otherwise the list is left as it was.
        /// </summary>
        private async Task RemoveCommentAsync(SACommentItem commentItem)
        {
            try
            {
                bool removed = await articleGecoService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
                if (removed)
                {
                    Comments.Remove(commentItem);
                    this.SAArticleItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), this.SAArticleItem.TitleContent);
                }

            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Flips the answer's expanded state, then hands the same item to ReplaceAnswer as both the
        /// old and the new row, so the list takes the toggled state from the collection.
        /// </summary>
        private void ExpandOrContractAnswer(SAAnswerItem saAnswerItem)
        {
            if(saAnswerItem == null)
            {
                return;
            }
            saAnswerItem.IsExpanded = !saAnswerItem.IsExpanded; 
            Comments.ReplaceAnswer(saAnswerItem, saAnswerItem);
        }

        /// <summary>
        /// Removes the row only after the server confirms. The parent lookup runs after Remove,
        /// takes the answer item itself, and lowers AnswerCount when a parent is found.
        /// </summary>
        private async Task RemoveAnswerAsync(SAAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }
            try
            {
                bool removed = await articleGecoService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                if (removed)
                {
                    Comments.Remove(answerItem);
                    SACommentItem saCommentItem = Comments.GetParentComment(answerItem) as SACommentItem;
                    if (saCommentItem != null)
                    {
                        saCommentItem.AnswerCount--;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), this.SAArticleItem.TitleContent);
                }

            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Updates the like state locally before calling the server. For example, with 7 likes and
        /// ILike false, the item becomes ILike true with 8 likes. The request is then sent, and the
        /// analytics event is chosen from the new state.
        /// </summary>
        private async Task LikeArticleAsync()
        {
            try
            {
                this.SAArticleItem.ILike = !this.SAArticleItem.ILike;
                this.SAArticleItem.CountLikes = this.SAArticleItem.ILike ? 
                    this.SAArticleItem.CountLikes + 1 : this.SAArticleItem.CountLikes - 1;

                // The same request type is sent for like and unlike, carrying only the article id.
                await articleGecoService.SendLikeAsync(new ArticleLikeRequest(this.SAArticleItem.IdArticle));

                if (this.SAArticleItem.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), this.SAArticleItem.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), this.SAArticleItem.TitleContent);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// On Android the sheet has a title and no cancel button; on other platforms it has no
        /// title and a Cancel button. The comment's owner is offered Delete, while anyone else is
        /// offered Report.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(SACommentItem saArticleCommentItem)
        {
            if (saArticleCommentItem == null)
            {
                return;
            }
            try
            {
                String action;
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (saArticleCommentItem.IsOwner)
                    {
                        action = await DisplayActionSheet(
                            TextResources.is_feed_select_option,
                            null,
                            null,
                            TextResources.is_feed_delete
                        );
                    }
                    else
                    {
                        action = await DisplayActionSheet(
                            TextResources.is_feed_select_option,
                            null,
                            null,
                            TextResources.is_feed_report
                        );
                    }
                }
                else
                {
                    if (saArticleCommentItem.IsOwner)
                    {
                        action = await DisplayActionSheet(
                           null,
                           TextResources.cancel,
                           null,
                            TextResources.is_feed_delete
                        );
                    }
                    else
                    {
                        action = await DisplayActionSheet(
                           null,
                           TextResources.cancel,
                           null,
                           TextResources.is_feed_report
                        );
                    }
                }

                // Deletion asks for confirmation in a popup shown on the main thread. The yes
                // callback starts RemoveCommentAsync without awaiting it, and errors are logged
                // inside that method.
                if (action == TextResources.is_feed_delete)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(
                            this.Navigation,
                            TextResources.delete,
                            TextResources.inet_articleComments_deleteInfo,
                            TextResources.confirm_yes,
                            TextResources.confirm_no,
                            (object sender, EventArgs e) =>
                            {
                                this.RemoveCommentAsync(saArticleCommentItem).ConfigureAwait(false);
                            }
                        );
                    });
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Offers a single delete option, with the same platform split as the comment sheet.
        /// Choosing it removes the answer directly, with no confirmation popup.
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(SAAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }
            try
            {
                String action;
                if (Device.RuntimePlatform == Device.Android)
                {
                    action = await DisplayActionSheet(
                        TextResources.is_feed_select_option,
                        null,
                        null,
                        TextResources.is_feed_delete
                    );
                }
                else
                {
                    action = await DisplayActionSheet(
                       null,
                       TextResources.cancel,
                       null,
                        TextResources.is_feed_delete
                    );
                }

                if (action == TextResources.is_feed_delete)
                {
                    await this.RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Gathers the URLs of image items only, in gallery order, and opens them starting at
        /// imageUrl. A registered platform image viewer receives the service headers; otherwise a
        /// modal carousel page is shown. Errors are logged, and the flag is still cleared after the
        /// 500 ms delay.
        /// </summary>
        public async Task OpenImageAsync(String imageUrl, IList<SAMediaItem> galleryMediaItems)
        {
            if (mediaIsOpening)
            {
                return;
            }
            try
            {
                try
                {
                    var imagenesMedia = new List<string>();
                    // A null galleryMediaItems throws here, before mediaIsOpening is set; the
                    // inner catch logs it and the finally block still runs.
                    foreach (var galleryMediaItem in galleryMediaItems)
                    {
                        if (galleryMediaItem.IsImage)
                            imagenesMedia.Add(galleryMediaItem.ImageUrl);
                    }

                    mediaIsOpening = true;
                    var imageViewerService = DependencyService.Get<IImageViewerService>();
                    if (imageViewerService != null)
                    {
                        imageViewerService.View(imagenesMedia, imageUrl, articleGecoService.GetHeaders());
                    }
                    else
                    {
                        var carouselImagesPage = new CarouselImagesPage
                        {
                            BindingContext = new CarouselImagesViewModel(imagenesMedia, imageUrl)
                        };
                        await RootPage.Instance().ShowModalAsync(carouselImagesPage);
                    }
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
            }
            finally
            {
                // Keeps mediaIsOpening set for half a second after the viewer call returns, so
                // taps in that window are ignored.
                await Task.Delay(500);
                mediaIsOpening = false;
            }
        }

        /// <summary>
        /// Opens a modal video page that receives the tracking URL and the video URL, guarded by
        /// the same flag and 500 ms delay as OpenImageAsync.
        /// </summary>
        private async Task OpenVideoAsync(String videoUrl)
        {
            if (mediaIsOpening)
            {
                return;
            }
            try
            {
                try
                {
                    mediaIsOpening = true;
                    var trackUrl = GetTrackUrl();
                    var videoPage = new VideoPage
                    {
                        BindingContext = new VideoViewModel(trackUrl) { VideoParameter = videoUrl }
                    };
                    await RootPage.Instance().ShowModalAsync(videoPage);
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
            }
            finally
            {
                await Task.Delay(500);
                mediaIsOpening = false;
            }
        }

        /// <summary>
        /// Without FriendlyUrl, it builds the route /stayawake/article/{id} and asks the facade for
        /// a friendly URL. If the facade returns the route unchanged and the id is non-empty, the
        /// id is replaced by the title: id 42 with title Tips gives /stayawake/article/Tips. With
        /// FriendlyUrl /x, the result is /x/Tips.
        /// </summary>
        private string GetTrackUrl()
        {
            if (String.IsNullOrEmpty(FriendlyUrl))
            {
                var ruta = "/stayawake/article" + "/" + SAArticleItem?.IdArticle;
                var sourceRoute = new List<string>()
                {
                    "/stayawake"
                };
                var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(ruta, sourceRoute, SAArticleItem?.TitleContent);
                if (friendlyUrl.Equals(ruta) && !String.IsNullOrEmpty(SAArticleItem?.IdArticle))
                {
                    friendlyUrl = friendlyUrl.Replace(SAArticleItem?.IdArticle, SAArticleItem?.TitleContent);
                }
                return friendlyUrl;
            }
            else
            {
                return FriendlyUrl + "/" + SAArticleItem?.TitleContent;
            }
        }

        #region Command handlers

        /// <summary>
        /// Each handler starts its async work without awaiting it; exceptions are caught and logged
        /// inside the async methods themselves.
        /// </summary>
        private void RefreshCommandHandler()
        {
            this.RefreshAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Makes no server call; it only publishes the comment id under
        /// OPEN_KEYBOARD_TO_ANSWER_COMMENT for a subscriber to act on.
        /// </summary>
        private void SendAnswerCommentCommandHandler(string commentId)
        {
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        private void LoadMoreCommentsCommandHandler()
        {
            this.LoadMoreCommentsAsync().ConfigureAwait(false);
        }

        private void LoadMoreAnswersCommandHandler(string commentId)
        {
            this.LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        }

        private void OptionsCommentCommandHandler(SACommentItem saArticleCommentItem)
        {
            OpenOptionsCommentDialogAsync(saArticleCommentItem).ConfigureAwait(false);
        }

        private void OptionsAnswerCommandHandler(SAAnswerItem saArticleAnswerItem)
        {
            OpenOptionsAnswerDialogAsync(saArticleAnswerItem).ConfigureAwait(false);
        }

        private void TextOverflowClickCommandHandler(SAAnswerItem saArticleAnswerItem)
        {
            ExpandOrContractAnswer(saArticleAnswerItem);
        }

        /// <summary>
        /// Ignores a null selection. Images open with the whole gallery list so the viewer can page
        /// through it, videos open the player, and items that are neither do nothing.
        /// </summary>
        private void MediaTappedCommandHandler(SAMediaItemSectionSelection saMediaItemSelected)
        {
            if(saMediaItemSelected == null || saMediaItemSelected.ImageMediaItemSelected == null)
            {
                return;
            }
            if (saMediaItemSelected.ImageMediaItemSelected.IsImage)
            {
                OpenImageAsync(saMediaItemSelected.ImageMediaItemSelected.Url, saMediaItemSelected.GalleryMediaItems).ConfigureAwait(false);
            }
            else if (saMediaItemSelected.ImageMediaItemSelected.IsVideo)
            {
                OpenVideoAsync(saMediaItemSelected.ImageMediaItemSelected.Url).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only a video main media item opens anything; any other main media item does nothing.
        /// </summary>
        private void MainMediaTappedCommandHandler()
        {
            if (this.SAArticleItem?.MainMediaItem?.IsVideo == true)
            {
                OpenVideoAsync(this.SAArticleItem?.MainMediaItem?.Url).ConfigureAwait(false);
            }
        }

        private void LikeArticleCommandHandler()
        {
            LikeArticleAsync().ConfigureAwait(false);
        }
        
        #endregion
    }
}
