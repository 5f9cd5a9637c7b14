/*
 * The view model behind the detail screen for a single item, chosen by id. It loads the item and
 * the first page of its comments, and decides how the item's images are shown. It lets the user
 * comment, answer, like, delete, report and page through comments and answers. Paging state lives
 * in request objects: commentsRequest for top-level comments, and one AnswerRequest on each parent
 * comment. Command handlers only start async methods without awaiting them, and those methods log
 * exceptions instead of rethrowing. Deleting a comment takes two steps: the options sheet stores
 * the item in CommentItemToDelete, then the confirm popup's callback removes whatever that
 * property holds.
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
    public class InquietosDetailViewModel : BaseViewModel
    {
        #region <Const>
        public const string EVENT_GOTO_COMMENTS = "GoToComments";
        /// <summary>
        /// Message name sent through MessagingCenter by SendAnswerCommentCommandHandler, with the
        /// comment id as the sender, so a listener can point the text box at that comment.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";
        #endregion

        #region <Request>
        /// <summary>
        /// Built once in the constructor from the id and reused by every LoadDataAsync call,
        /// including refreshes.
        /// </summary>
        private InquietosDetailRequest inquietosDetailRequest;

        /// <summary>
        /// Holds the paging position for top-level comments: LoadDataAsync resets it, and
        /// LoadMoreCommentsAsync moves it forward one page before each fetch.
        /// </summary>
        private ArticleCommentRequest commentsRequest;
        #endregion

        #region <Services>
        /// <summary>
        /// NewInstance makes DependencyService create a separate service object for this view model
        /// instead of returning the shared registered instance.
        /// </summary>
        private IInquietosService inquietosService = DependencyService.Get<IInquietosService>(fetchTarget: DependencyFetchTarget.NewInstance);
        #endregion

        #region <Pages>
        /// <summary>
        /// Created on the first report and kept; later reports reuse the same page and only change
        /// the comment id on its existing binding context.
        /// </summary>
        InquietosReportCommentPage inquietosReportCommentPage;
        #endregion

        #region <Properties>
        private bool isResfreshing;
        /// <summary>
        /// Set true by RefreshCommandHandler and cleared in the finally block of LoadDataAsync, so
        /// it drops even when loading fails.
        /// </summary>
        public bool IsRefreshing
        {
            get => isResfreshing;
            set => SetProperty(ref isResfreshing, value);
        }

        private InquietosDetailItem inquietosDetailItem;
        /// <summary>
        /// When this is already set (second constructor or an earlier load), LoadDataAsync reloads
        /// the same instance in place rather than replacing it, so existing bindings to it stay
        /// valid.
        /// </summary>
        public InquietosDetailItem InquietosDetailItem
        {
            get => inquietosDetailItem;
            set => SetProperty(ref inquietosDetailItem, value);
        }

        private bool textCommentGridVisible;
        public bool TextCommentGridVisible
        {
            get => textCommentGridVisible;
            set => SetProperty(ref textCommentGridVisible, value);
        }

        private string commentText;
        /// <summary>
        /// One text field shared by new comments and answers; SendCommentAsync and SendAnswerAsync
        /// read it trimmed and clear it only after a successful send.
        /// </summary>
        public string CommentText
        {
            get => commentText;
            set => SetProperty(ref commentText, value);
        }

        private string userImage;
        public string UserImage
        {
            get => userImage;
            set => SetProperty(ref userImage, value);
        }

        private CommentsObservableCollection inquietoComments;
        /// <summary>
        /// Holds parent comments and their answers together; answers are inserted under their
        /// parent, and the collection can look a parent up from an answer or from a comment id.
        /// </summary>
        public CommentsObservableCollection InquietoComments
        {
            get => inquietoComments;
            set => SetProperty(ref inquietoComments, value);
        }

        // Variable que contiene el comentario, el cual se ha producido el evento OptionsCommand y está pendiente de ser eliminado una respuesta del diálogo.
        private InquietoCommentItem commentItemToDelete;
        public InquietoCommentItem CommentItemToDelete
        {
            get => commentItemToDelete;
            set => SetProperty(ref commentItemToDelete, value);
        }

        /// <summary>
        /// Marca si se ha realizado la carga inicial de los datos. 
        /// Ayuda para marcar si debemos mostrar la vista, ya que si insertamos carousel previamente desatamos errores en android
        /// Inicialmente lo pongo en true para no bloquear el resto de noticias y marco como false en el constructor
        /// </summary>
        private bool loadedData = true;
        /// <summary>
        /// False from the constructor and at the start of each load, then set true in the finally
        /// block, so a failed load still ends with the view shown.
        /// </summary>
        public bool LoadedData
        {
            get => loadedData;
            set => SetProperty(ref loadedData, value);
        }

        private ThumbnailItem singleCarouselImage;
        /// <summary>
        /// Assigned only when the carousel has exactly one image; with several images it keeps
        /// whatever value it had before.
        /// </summary>
        public ThumbnailItem SingleCarouselImage
        {
            get => singleCarouselImage;
            set => SetProperty(ref singleCarouselImage, value);
        }

        private bool isCarouselVisible;
        public bool IsCarouselVisible
        {
            get => isCarouselVisible;
            set => SetProperty(ref isCarouselVisible, value);
        }

        private bool isSingleCarouselImageVisible;
        public bool IsSingleCarouselImageVisible
        {
            get => isSingleCarouselImageVisible;
            set => SetProperty(ref isSingleCarouselImageVisible, value);
        }

        private bool hasImages;
        public bool HasImages
        {
            get => hasImages;
            set => SetProperty(ref hasImages, value);
        }


        /// <summary>
        /// When set, GetTrackUrl builds the analytics path as this value plus "/" plus the title,
        /// instead of asking the friendly-URL facade.
        /// </summary>
        public string FriendlyUrl { get; set; }
        #endregion

        #region <Commands>
        public ICommand RefreshCommand { get; private set; }
        public ICommand VideoCommand { get; private set; }
        public ICommand LoadMoreCommentsCommand { get; set; }
        public ICommand OptionsCommand { get; }
        public ICommand LikeNewsCommand { get; set; }
        public ICommand LoadMoreAnswersCommand { get; }
        public ICommand SendAnswerCommentCommand { get; }
        public ICommand AnswerOptionsCommand { get; }
        public ICommand TextOverflowClickCommand { get; }
        #endregion

        #region <Private members>
        // Usuario GECO.
        private User user;
        private GecoUser gecoUser;
        /// <summary>
        /// Shared busy flag for SendCommentAsync and SendAnswerAsync, so while either send is in
        /// flight both return null; it is cleared in their finally blocks.
        /// </summary>
        private bool isSummited;
        #endregion

        /// <summary>
        /// Passes a null navigation to the base, reads the stored login user for the profile photo
        /// and the own user that is handed to every comment and answer row, and builds both
        /// requests for the given id.
        /// </summary>
        public InquietosDetailViewModel(string inquietosId) : base(navigation: null)
        {
            // Crea los Commands
            RefreshCommand = new Command(RefreshCommandHandler);
            VideoCommand = new Command(VideoCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            OptionsCommand = new Command<InquietoCommentItem>(OptionsCommandHandler);
            LikeNewsCommand = new Command(LikeNewsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            AnswerOptionsCommand = new Command<InquietoAnswerItem>(AnswerOptionsCommandHandler);
            TextOverflowClickCommand = new Command<InquietoAnswerItem>(TextOverflowClickCommandHandler);
            user = PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA);
            gecoUser = Facades.Get<Services.IInetGecoUserService>().OwnUser;

            inquietosDetailRequest = new InquietosDetailRequest(inquietosId);
            commentsRequest = new ArticleCommentRequest(inquietosId);
            InquietoComments = new CommentsObservableCollection();
            LoadedData = false;
        }

        /// <summary>
        /// Keeps the passed item so the screen can bind to it before LoadDataAsync runs; that later
        /// load then calls Reload on it.
        /// </summary>
        public InquietosDetailViewModel(InquietosDetailItem inquietosDetailItem) : this(inquietosDetailItem.IdInquieto)
        {
            this.InquietosDetailItem = inquietosDetailItem;
        }

        #region <Public methods>
        /// <summary>
        /// Fetches the item, sets the image flags, then replaces the comment list with the first
        /// page. If the item fetch throws, the comment steps are skipped. The finally block always
        /// marks the data loaded, stops the refresh spinner and sends a page view, using a null
        /// title when no item exists.
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                LoadedData = false;
                LoadPhotoUser();
                var itemTask = inquietosService.GetInquietosDetailAsync(inquietosDetailRequest, false);
                var item = await itemTask;
                if (InquietosDetailItem != null)
                {
                    InquietosDetailItem.Reload(item);
                }
                else
                {
                    InquietosDetailItem = new InquietosDetailItem(item);
                }
                // Examples: zero images sets only HasImages to false and leaves both visibility
                // flags as they were; one image shows the single-image view with Carousel[0]; two
                // or more show the carousel.
                if (InquietosDetailItem.Carousel.IsNullOrEmpty())
                {
                    HasImages = false;
                }
                else if (InquietosDetailItem.Carousel.Count() == 1)
                {
                    HasImages = true;
                    IsCarouselVisible = false;
                    IsSingleCarouselImageVisible = true;
                    SingleCarouselImage = InquietosDetailItem.Carousel[0];
                }
                else
                {
                    HasImages = true;
                    IsCarouselVisible = true;
                    IsSingleCarouselImageVisible = false;
                }

                // The list is cleared and the request reset before fetching, so a refresh replaces
                // the comments with page one instead of appending a duplicate first page.
                InquietoComments?.Clear();
                commentsRequest.Reset();
                var commentsTask = inquietosService.GetCommentsAsync(commentsRequest);
                var comments = await commentsTask;
                if (comments != null)
                {
                    // Each server comment is wrapped with the current own user before being added
                    // as a parent row.
                    InquietoComments.AddRange(comments.Select(f => new InquietoCommentItem(f, gecoUser)).ToList<IParentCommentRow>());
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                LoadedData = true;
                IsRefreshing = false;
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), InquietosDetailItem?.TitleContent));
            }
        }


        /// <summary>
        /// Returns the new row, or null when a send is already running, the text is blank, the
        /// server returns null or an exception is logged. On success it appends the row, clears the
        /// text and raises CountComments, which LoadMoreCommentsAsync compares with the number of
        /// listed comments.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            // This check sits outside the try so that returning here does not run the finally
            // block and clear the flag that the running send still owns.
            if (isSummited)
            {
                return null;
            }

            try
            {
                if (String.IsNullOrWhiteSpace(CommentText) || isSummited)
                {
                    return null;
                }
                isSummited = true;
                var enviarComentarioTask = inquietosService.SendCommentAsync(new ArticleAddCommentRequest(InquietosDetailItem.IdInquieto, CommentText.Trim()));
                var comentario = await enviarComentarioTask;
                if (comentario != null)
                {
                    var commentItem = new InquietoCommentItem(comentario, gecoUser);
                    InquietoComments.Add(commentItem);
                    CommentText = string.Empty;
                    InquietosDetailItem.CountComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), InquietosDetailItem.TitleContent);
                    return commentItem;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                isSummited = false;
            }
            return null;
        }

        /// <summary>
        /// Same flow as SendCommentAsync, but it also needs a non-empty commentId. The new answer
        /// is inserted into the collection under its parent comment, and that parent's AnswerCount
        /// goes up by one when the parent is found.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (isSummited)
            {
                return null;
            }

            try
            {
                if (String.IsNullOrWhiteSpace(CommentText) || isSummited || string.IsNullOrEmpty(commentId))
                {
                    return null;
                }
                isSummited = true;
                var enviarAnswerTask = inquietosService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                var answer = await enviarAnswerTask;
                if (answer != null)
                {
                    CommentText = string.Empty;
                    var answerItem = new InquietoAnswerItem(answer, gecoUser);
                    InquietoComments.Add(answerItem, true);

                    // The parent is looked up from the answer after it has been added to the
                    // collection.
                    var parentComment = InquietoComments.GetParentComment(answerItem) as InquietoCommentItem;
                    if (parentComment != null)
                    {
                        parentComment.AnswerCount++;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), InquietosDetailItem.TitleContent);
                    return answerItem;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                isSummited = false;
            }
            return null;
        }
        #endregion


        #region <Private methods>
        /// <summary>
        /// Fetches another page only while fewer parent comments are listed than CountComments.
        /// Example: 20 listed with a count of 45 fetches the next page; 45 of 45 does nothing. The
        /// page number is raised before the fetch is awaited.
        /// </summary>
        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                if (InquietoComments != null && InquietoComments.ParentCommentsCount < InquietosDetailItem.CountComments)
                {
                    commentsRequest.IncrementPage();
                    var commentsTask = inquietosService.GetCommentsAsync(commentsRequest);
                    var comments = await commentsTask;
                    if (comments != null)
                    {
                        InquietoComments.AddRange(comments.Select(f => new InquietoCommentItem(f, gecoUser)).ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void LoadPhotoUser()
        {
            // A null user passes a null photo URL to RouterUtils.
            UserImage = RouterUtils.GetUrlImageProfile(user?.UrlFoto);
        }

        /// <summary>
        /// The row is removed and CountComments lowered only when the service returns true; a false
        /// result leaves the list unchanged.
        /// </summary>
        private async Task RemoveCommentAsync(InquietoCommentItem commentItem)
        {
            try
            {
                var tasks = inquietosService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
                var result = await tasks;
                if (result)
                {
                    InquietoComments.Remove(commentItem);
                    InquietosDetailItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), InquietosDetailItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Each parent comment pages its answers with its own AnswerRequest; nothing happens when
        /// the id matches no parent or the parent has no request. Unlike top-level comments, the
        /// page number is raised only after a page has been added.
        /// </summary>
        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var comment = InquietoComments.GetParentComment(commentId) as InquietoCommentItem;
                if (comment == null || comment.AnswerRequest == null)
                {
                    return;
                }

                var answersTask = inquietosService.GetAnswersAsync(comment.AnswerRequest);
                var answers = await answersTask;
                if (answers != null)
                {
                    InquietoComments.AddRange(answers.Select(a => new InquietoAnswerItem(a, gecoUser)).ToList<IChildCommentRow>(), comment, true);
                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Removes the answer locally only when the service returns true. It then looks up the
        /// parent from the removed answer and lowers its AnswerCount when a parent is found.
        /// </summary>
        private async Task RemoveAnswerAsync(InquietoAnswerItem answerItem)
        {
            try
            {
                if (answerItem == null)
                {
                    return;
                }
                var tasks = inquietosService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                var result = await tasks;
                if (result)
                {
                    InquietoComments.Remove(answerItem);
                    var parentComment = InquietoComments.GetParentComment(answerItem) as InquietoCommentItem;
                    if (parentComment != null)
                    {
                        parentComment.AnswerCount--;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), InquietosDetailItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The report view model gets this view model's Title and the comment id, and the page is
        /// pushed on this view model's navigation.
        /// </summary>
        private async Task NavigateToCommentReportPageAsync(InquietoCommentItem commentItem)
        {
            try
            {
                if (inquietosReportCommentPage == null)
                {
                    InquietosReportCommentViewModel vm = new InquietosReportCommentViewModel()
                    {
                        Title = Title,
                        IdComment = commentItem.IdComment
                    };
                    inquietosReportCommentPage = new InquietosReportCommentPage()
                    {
                        BindingContext = vm
                    };
                }
                else
                {
                    inquietosReportCommentPage.BindingContext.IdComment = commentItem.IdComment;
                }
                await PushAsync(inquietosReportCommentPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Updates the like state locally before calling the service, and the call is not awaited,
        /// so the screen changes at once. Example: IsLiked false with CountLikes 7 becomes true
        /// with 8 and the red icon; a second tap goes back to false, 7 and the plain icon.
        /// </summary>
        private void SendLike()
        {
            InquietosDetailItem.IsLiked = !InquietosDetailItem.IsLiked;
            InquietosDetailItem.LikeImage = InquietosDetailItem.IsLiked ? "ic_like_red.png" : "ic_like.png";
            var countLikes = InquietosDetailItem.CountLikes;
            InquietosDetailItem.CountLikes = InquietosDetailItem.IsLiked ? ++countLikes : --countLikes;
            inquietosService.SendLikeAsync(new ArticleLikeRequest(InquietosDetailItem.IdInquieto));
            if (InquietosDetailItem.IsLiked)
            {
                GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), InquietosDetailItem.TitleContent);
            }
            else
            {
                GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), InquietosDetailItem.TitleContent);
            }
        }

        /// <summary>
        /// Example without FriendlyUrl: the id "abc" gives "/inquietos/detail/abc". If the facade
        /// returns that string unchanged, the id is swapped for the title, so the title "T" gives
        /// "/inquietos/detail/T". With FriendlyUrl "/x" the result is "/x/T".
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                string url = $"/inquietos/detail/{InquietosDetailItem?.IdInquieto}";
                var routes = new List<string> { "/inquietos" };
                var res = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, InquietosDetailItem?.TitleContent);
                if (res.Equals(url) && !string.IsNullOrEmpty(InquietosDetailItem?.IdInquieto))
                {
                    res = res.Replace(InquietosDetailItem?.IdInquieto, InquietosDetailItem?.TitleContent);
                }
                return res;
            }
            return FriendlyUrl + "/" + InquietosDetailItem?.TitleContent;
        }

        /// <summary>
        /// The owner of a comment is offered delete and anyone else is offered report. On Android
        /// the sheet has a title and no cancel button; on other platforms it has a cancel button
        /// and no title. The chosen option is recognised by comparing its text with the resource
        /// strings.
        /// </summary>
        private async Task OpenOptionsDialogAsync(InquietoCommentItem inquietoCommentItem)
        {
            try
            {
                if (inquietoCommentItem == null)
                {
                    return;
                }

                string result;
                if (Device.RuntimePlatform == "Android")
                {
                    if (inquietoCommentItem.IsOwner)
                    {
                        result = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        result = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);
                    }
                }
                else
                {
                    if (inquietoCommentItem.IsOwner)
                    {
                        result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
                    }
                }
                if (result == TextResources.is_feed_report)
                {
                    // Navigation is posted to the main thread rather than awaited here, so this
                    // method returns without waiting for the page push.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToCommentReportPageAsync(inquietoCommentItem);
                    });

                }
                if (result == TextResources.is_feed_delete)
                {
                    //Controlar respuesta del diálogo donde instanciamos la variable commentItemToDelete
                    CommentItemToDelete = inquietoCommentItem;
                    // The popup callback receives no comment, so the item is stored in
                    // CommentItemToDelete first and PopupRemoveCommentAction reads it back when
                    // the user confirms.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo,
                        TextResources.confirm_yes, TextResources.confirm_no, PopupRemoveCommentAction, typePopupMessage: TypePopupEnum.WARNING);
                    });
                }

            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers only get a delete option, with no ownership check here, and choosing it deletes
        /// the answer at once without a confirmation popup.
        /// </summary>
        private async Task OpenOptionsDialogAsync(InquietoAnswerItem answerItem)
        {
            try
            {
                string result;
                if (Device.RuntimePlatform == "Android")
                {
                    result = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                }
                else
                {
                    result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                }
                if (result == TextResources.is_feed_delete)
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
        /// Called by the confirm popup; it removes the stored comment without awaiting, and any
        /// failure is logged inside RemoveCommentAsync.
        /// </summary>
        private void PopupRemoveCommentAction(object sender, EventArgs e)
        {
            RemoveCommentAsync(CommentItemToDelete).ConfigureAwait(false);
        }
        #endregion

        #region <Command Handlers>
        /// <summary>
        /// Turns the spinner on before the load starts; LoadDataAsync turns it off in its finally
        /// block.
        /// </summary>
        private void RefreshCommandHandler()
        {
            IsRefreshing = true;
            LoadDataAsync().ConfigureAwait(false);
        }

        private void LoadMoreCommentsCommandHandler()
        {
            LoadMoreCommentsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the video modally on the root page, passing the analytics path and the item's
        /// video URL; it expects InquietosDetailItem and its VideoItem to be set.
        /// </summary>
        private void VideoCommandHandler()
        {
            string trackUrl = GetTrackUrl();
            var videoPage = new VideoPage()
            {
                BindingContext = new VideoViewModel(trackUrl)
                {
                    VideoParameter = InquietosDetailItem.VideoItem.UrlVideo
                }
            };
            RootPage.Instance(navigation: null).ShowModalAsync(videoPage).ConfigureAwait(false);
        }

        private void OptionsCommandHandler(InquietoCommentItem inquietoCommentItem)
        {
            OpenOptionsDialogAsync(inquietoCommentItem).ConfigureAwait(false);
        }

        private void LikeNewsCommandHandler()
        {
            SendLike();
        }

        private void LoadMoreAnswersCommandHandler(string commentId)
        {
            LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        }

        private void SendAnswerCommentCommandHandler(string commentId)
        {
            // La respuesta tiene que ser un comentario en concreto.
            // El inquietosDetailPage se encarga de cambiar su estado y notificarselo al textCommentView para que apunte a un comentario en concreto.
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        private void AnswerOptionsCommandHandler(InquietoAnswerItem answerItem)
        {
            OpenOptionsDialogAsync(answerItem).ConfigureAwait(false);
        }

        /// <summary>
        /// newAnswer is the same object as answerItem, so the toggle changes the item itself and
        /// ReplaceAnswer receives that one object as both arguments.
        /// </summary>
        private void TextOverflowClickCommandHandler(InquietoAnswerItem answerItem)
        {
            InquietoAnswerItem newAnswer = answerItem;
            newAnswer.IsExpanded = !answerItem.IsExpanded;
            InquietoComments.ReplaceAnswer(answerItem, newAnswer);
        }
        #endregion
    }
}
