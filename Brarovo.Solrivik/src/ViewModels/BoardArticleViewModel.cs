/*
 * View model for a board article screen: it loads the article and the first page of its comments
 * through IBoardsService, pages in more comments and per-comment answers on demand, posts and
 * deletes comments and answers, and opens images and documents in modal pages. The constructor
 * wires the public commands to private handlers, and most handlers start an async method without
 * awaiting it. Those methods log their own exceptions. Both send methods read the shared
 * CommentText and the isSubmitting guard. The article and comments stay empty until
 * InitializeAsync is awaited. Analytics events and the page view use the path built by
 * GetTrackUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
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
    public class BoardArticleViewModel : BaseViewModel
    {
        #region Constants

        /// <summary>
        /// Message key that SendAnswerCommentCommandHandler sends through MessagingCenter, with the
        /// comment id as sender, so a subscriber can open the keyboard for an answer to that
        /// comment.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        #endregion

        #region Fields

        private readonly IBoardsService boardsService = DependencyService.Get<IBoardsService>();
        /// <summary>
        /// Request for the article itself, built once from the board id given to the constructor.
        /// </summary>
        private readonly BoardArticleRequest boardArticleRequest;
        /// <summary>
        /// Paging request for top-level comments: reset on every full load and advanced by
        /// LoadMoreCommentsAsync.
        /// </summary>
        private readonly ArticleCommentRequest commentsRequest;
        /// <summary>
        /// Captured once at construction and passed to every BoardCommentItem and BoardAnswerItem
        /// built here.
        /// </summary>
        private readonly GecoUser currentUser;

        /// <summary>
        /// Starts as Empty() rather than null, so LoadBoardArticleAsync normally takes the Reload
        /// path and updates this same instance.
        /// </summary>
        private BoardsArticleItem boardArticleItem = BoardsArticleItem.Empty();
        /// <summary>
        /// Shared by SendCommentAsync and SendAnswerAsync, so only one comment or answer is in
        /// flight at a time.
        /// </summary>
        private bool isSubmitting;
        /// <summary>
        /// Set while an image is opening and cleared 200 ms after it closes, so repeated taps are
        /// ignored.
        /// </summary>
        private bool isOpeningImage;
        /// <summary>
        /// Same guard as isOpeningImage, for OpenDocumentAsync.
        /// </summary>
        private bool isOpeningDocument;
        private bool isResfreshing;
        private string commentText;
        private string userImage;
        private CommentsObservableCollection _comments;

        #endregion

        #region Properties

        /// <summary>
        /// When set, GetTrackUrl appends the article title to it instead of asking
        /// FriendlyUrlsGoogleAnalyticsFacade for a path.
        /// </summary>
        public string FriendlyUrl { get; set; }

        /// <summary>
        /// True only while RefreshAsync is running a cache-bypassing reload.
        /// </summary>
        public bool IsRefreshing
        {
            get => isResfreshing;
            set => SetProperty(ref isResfreshing, value);
        }

        /// <summary>
        /// Draft text read by both send methods; it is trimmed before sending and cleared only when
        /// the service returns the new item.
        /// </summary>
        public string CommentText
        {
            get => commentText;
            set => SetProperty(ref commentText, value);
        }

        /// <summary>
        /// Profile image URL of the logged-in user, taken from the stored login data; the ?. passes
        /// null on when no login data is stored.
        /// </summary>
        public string UserImage
        {
            get => userImage;
            set => SetProperty(ref userImage, value);
        }

        public BoardsArticleItem BoardArticleItem
        {
            get => boardArticleItem;
            set => SetProperty(ref boardArticleItem, value);
        }

        public CommentsObservableCollection Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand { get; }

        public ICommand SendAnswerCommentCommand { get; }

        /// <summary>
        /// Unlike the other commands this one has a setter, so it can be replaced after
        /// construction.
        /// </summary>
        public ICommand LoadMoreCommentsCommand { get; set; }

        public ICommand OptionsCommentCommand { get; }

        public ICommand OptionsAnswerCommand { get; }

        public ICommand LoadMoreAnswersCommand { get; }

        public ICommand TextOverflowClickCommand { get; }

        public ICommand OpenImageCommand { get; }

        public ICommand OpenDocumentCommand { get; }

        #endregion

        #region Constructors
         
        /// <summary>
        /// The article request and the comments request are both keyed on the same boardId.
        /// </summary>
        public BoardArticleViewModel(string boardId) :  base(null)
        {
            boardArticleRequest = new BoardArticleRequest(boardId);
            commentsRequest = new ArticleCommentRequest(boardId);
            currentUser = Facades.Get<IInetGecoUserService>().OwnUser;
            Comments = new CommentsObservableCollection();
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<BoardCommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<BoardAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<BoardAnswerItem>(TextOverflowClickCommandHandler);
            OpenImageCommand = new Command<string>(OpenImageCommandHandler);
            OpenDocumentCommand = new Command<DocumentItem>(OpenDocumentCommandHandler);
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<Service.Model.User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);
        }

        /// <summary>
        /// The boardsArticle argument must not be null, because its IdBoardsItem is read before the
        /// body runs. The given item then becomes the instance that InitializeAsync reloads in
        /// place.
        /// </summary>
        public BoardArticleViewModel(BoardsArticleItem boardsArticle) : this(boardsArticle.IdBoardsItem)
        {
            BoardArticleItem = boardsArticle;
        }

        #endregion


        #region Methods
        /// <summary>
        /// Loads the article through the service's cache (invalidateCache false); RefreshAsync is
        /// the path that bypasses it.
        /// </summary>
        public Task InitializeAsync()
        {
            return LoadBoardArticleAsync(false);
        }

        /// <summary>
        /// Returns the new row, or null when a send is already running, the text is blank, the
        /// service returns null, or an exception was logged. The first guard sits outside the try
        /// so that a rejected call never reaches the finally and never clears the flag owned by the
        /// send already in progress.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            if (isSubmitting)
            {
                return null;
            }

            try
            {
                if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting)
                {
                    return null;
                }

                // Set before the await so a second tap during the network call is turned away.
                isSubmitting = true;

                var comment = await boardsService.SendCommentAsync(new ArticleAddCommentRequest(BoardArticleItem.IdBoardsItem, CommentText.Trim()));
                if (comment != null)
                {
                    var boardComment = new BoardCommentItem(comment, currentUser);

                    Comments.Add(boardComment);

                    CommentText = string.Empty;
                    // Keeps the total in step with the loaded list. With 20 total and 10 loaded, a
                    // new comment gives 21 and 11, so LoadMoreCommentsAsync still sees 10 left to
                    // fetch.
                    BoardArticleItem.CountComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), BoardArticleItem.TitleContent);

                    return boardComment;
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
        /// Same flow as SendCommentAsync, but it also requires a non-empty commentId and returns
        /// the new answer row.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (isSubmitting)
            {
                return null;
            }

            try
            {
                if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || string.IsNullOrEmpty(commentId))
                {
                    return null;
                }

                isSubmitting = true;

                var answer = await boardsService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                if (answer != null)
                {
                    CommentText = string.Empty;

                    var boardAnswer = new BoardAnswerItem(answer, currentUser);

                    Comments.Add(boardAnswer, true);

                    // The parent's AnswerCount goes up only when the collection resolves the
                    // answer's parent to a BoardCommentItem.
                    if (Comments.GetParentComment(boardAnswer) is BoardCommentItem boardComment)
                    {
                        boardComment.AnswerCount++;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), BoardArticleItem.TitleContent);

                    return boardAnswer;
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
        /// Fetches the article, reloads the existing item or builds a new one, then replaces all
        /// comments with the first page. The finally always records a page view, even after a
        /// failure, and the ?. allows for an article that is still null.
        /// </summary>
        private async Task LoadBoardArticleAsync(bool invalidateCache)
        {
            try
            {
                var board = await boardsService.GetBoardArticleAsync(boardArticleRequest, invalidateCache);
                if (BoardArticleItem != null)
                {
                    BoardArticleItem.Reload(board);
                }
                else
                {
                    BoardArticleItem = new BoardsArticleItem(board);
                }

                // Cleared before the comments are fetched, so if the fetch fails the list is left
                // empty rather than holding the previous page.
                Comments?.Clear();

                // Resets paging so a refresh starts again from the first page instead of
                // continuing where LoadMoreCommentsAsync stopped.
                commentsRequest.Reset();
                var comments = await boardsService.GetCommentsAsync(commentsRequest);
                if (comments != null)
                {
                    Comments.AddRange(
                        comments.Select((c) => new BoardCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                }                    
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), BoardArticleItem?.TitleContent));
            }
        }

        /// <summary>
        /// LoadBoardArticleAsync logs its own exceptions, so IsRefreshing returns to false after a
        /// failed load as well.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;

            await LoadBoardArticleAsync(true);

            IsRefreshing = false;
        }

        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                // Fetches only while fewer top-level comments are loaded than the article's
                // CountComments. With 25 total and 10 loaded the next page is requested; with 25
                // loaded nothing happens.
                if (Comments != null && Comments.ParentCommentsCount < BoardArticleItem.CountComments)
                {
                    //Load more..
                    commentsRequest.IncrementPage();
                    var comments = await boardsService.GetCommentsAsync(commentsRequest);
                    if (comments != null)
                    {
                        Comments.AddRange(
                            comments.Select((c) => new BoardCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    }
                        
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Answers are paged per comment through that comment's own AnswerRequest. If no parent
        /// matches commentId, or it has no AnswerRequest, the call does nothing.
        /// </summary>
        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var comment = Comments.GetParentComment(commentId) as BoardCommentItem;
                if (comment == null ||
                    comment.AnswerRequest == null)
                {
                    return;
                }

                var answers = await boardsService.GetAnswersAsync(comment.AnswerRequest);
                if (answers != null)
                {
                    Comments.AddRange(answers.Select((a) => new BoardAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                    // The page advances only after a non-null result has been added, so after a
                    // null result or an exception the same page is requested again on the next
                    // call.
                    comment.AnswerRequest.IncrementPage();
                }                    
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// The comment is removed locally and CountComments decremented only when the service
        /// reports success, which keeps the paging comparison in LoadMoreCommentsAsync consistent.
        /// </summary>
        private async Task RemoveCommentAsync(BoardCommentItem commentItem)
        {
            try
            {
                var remove = await boardsService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
                if (remove)
                {
                    Comments.Remove(commentItem);
                    BoardArticleItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), BoardArticleItem.TitleContent);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// A null item is ignored. Otherwise IsExpanded is flipped on the item itself, and the
        /// collection's ReplaceAnswer is given that same item as both arguments.
        /// </summary>
        private void ExpandOrContractAnswer(BoardAnswerItem boardAnswerItem)
        {
            if (boardAnswerItem == null)
            {
                return;
            }

            boardAnswerItem.IsExpanded = !boardAnswerItem.IsExpanded;

            Comments.ReplaceAnswer(boardAnswerItem, boardAnswerItem);
        }

        /// <summary>
        /// A null answer returns before any service call. On success the answer leaves the
        /// collection, and its parent's AnswerCount drops only if the parent resolves to a
        /// BoardCommentItem.
        /// </summary>
        private async Task RemoveAnswerAsync(BoardAnswerItem answerItem)
        {
            try
            {
                if (answerItem == null)
                {
                    return;
                }

                var remove = await boardsService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                if (remove)
                {
                    Comments.Remove(answerItem);

                    if (Comments.GetParentComment(answerItem) is BoardCommentItem comment)
                    {
                        comment.AnswerCount--;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), BoardArticleItem.TitleContent);

                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// On Android the sheet has a title and no cancel button; on other platforms it has a
        /// cancel button and no title. The owner of a comment is offered delete, anyone else
        /// report. Only the delete result is compared afterwards.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(BoardCommentItem boardCommentItem)
        {
            try
            {
                if (boardCommentItem == null)
                {                    
                    return;
                }

                string result;
                if (Device.RuntimePlatform == Device.Android)
                {                   
                    if (boardCommentItem.IsOwner)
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
                    if (boardCommentItem.IsOwner)
                    {
                        result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
                    }
                       
                    
                }

                if (TextResources.is_feed_delete == result)
                {
                    // The confirmation popup is shown on the main thread. Its async lambda runs
                    // after this method has moved on, so exceptions raised inside it do not reach
                    // the catch below. Choosing yes starts RemoveCommentAsync without awaiting it.
                    Device.BeginInvokeOnMainThread(async () => 
                        {
                            await Brarovo.Solrivik.Utils.PopupUtils.ShowDialog(
                                Navigation, 
                                TextResources.delete,
                                TextResources.inet_articleComments_deleteInfo,
                                TextResources.confirm_yes,
                                TextResources.confirm_no,
                                (sender, e) =>{
                                    RemoveCommentAsync(boardCommentItem).ConfigureAwait(false);
                                },
                                null,
                                TypePopupEnum.WARNING);
                        }
                    );
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Offers only delete, whatever the ownership of the answer. A null answerItem reaches
        /// RemoveAnswerAsync, which returns without calling the service.
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(BoardAnswerItem answerItem)
        {
            try
            {
                string result;
                if (Device.RuntimePlatform == Device.Android)
                {

                    result = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);

                }
                else
                {
                    result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                }

                if (TextResources.is_feed_delete == result)
                {
                    await RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Uses a platform IImageViewerService when DependencyService resolves one, passing every
        /// article image, the tapped image and the service headers. Otherwise it shows the carousel
        /// page modally. The early return still runs the finally, so the guard is released either
        /// way.
        /// </summary>
        private async Task OpenImageAsync(string image)
        {
            if (isOpeningImage)
            {
                return;
            }

            try
            {
                isOpeningImage = true;
                var imageViewerService = DependencyService.Get<IImageViewerService>();
                if (imageViewerService != null)
                {                   
                    imageViewerService.View(BoardArticleItem.Images.ToList(), image, boardsService.GetHeaders());
                    return;
                }

                var page = new CarouselImagesPage
                {
                    BindingContext = new CarouselImagesViewModel(BoardArticleItem.Images, image)
                };
                await RootPage.Instance().ShowModalAsync(page);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                await Task.Delay(200); //retrasamos la apertura del siguiente popup
                isOpeningImage = false;
            }
        }
        
        /// <summary>
        /// Wraps the document's file name and URL in a DownloadItem and shows the download page
        /// modally. The guard is released in the finally after the short delay.
        /// </summary>
        private async Task OpenDocumentAsync(DocumentItem document)
        {
            if (isOpeningDocument)
            {
                return;
            }
                
            try
            {
                isOpeningDocument = true;
                var downloadPage =  new DownloadPage
                {
                    BindingContext = new DownloadViewModel(new DownloadItem(document.FileName, document.Url), false)
                };
                await RootPage.Instance().ShowModalAsync(downloadPage);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                await Task.Delay(200); //retrasamos la apertura del siguiente popup
                isOpeningDocument = false;
            }
        }

        /// <summary>
        /// Builds the analytics path. Example with FriendlyUrl empty and id "abc": the prefix
        /// "/boards/article/abc" goes to the facade with "/boards" as the exception route. If the
        /// facade returns the prefix unchanged, the id is replaced by the title, giving
        /// "/boards/article/My title". A null title makes string.Replace drop the id, leaving
        /// "/boards/article/".
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var prefix = $"/boards/article/{BoardArticleItem?.IdBoardsItem}";
                var routesException = new List<string> { "/boards" };
                var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(prefix, routesException, BoardArticleItem?.TitleContent);

                if (friendlyUrl.Equals(prefix) && !string.IsNullOrEmpty(BoardArticleItem?.IdBoardsItem))
                {
                    friendlyUrl = friendlyUrl.Replace(BoardArticleItem?.IdBoardsItem, BoardArticleItem?.TitleContent);
                }
                return friendlyUrl;
            }

            // With FriendlyUrl "/news" and title "My title" the result is "/news/My title".
            return FriendlyUrl + "/" + BoardArticleItem?.TitleContent;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Starts the refresh without awaiting it; the command returns at once and failures are
        /// logged inside LoadBoardArticleAsync.
        /// </summary>
        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        private void SendAnswerCommentCommandHandler(string commentId)
        {
            // Sends nothing to the service; it only broadcasts the comment id so the view can
            // prepare an answer, which is later posted through SendAnswerAsync.
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        private void LoadMoreCommentsCommandHandler()
        {
            // Starts paging without awaiting it; exceptions are logged inside
            // LoadMoreCommentsAsync.
            LoadMoreCommentsAsync().ConfigureAwait(false);
        }

        private void LoadMoreAnswersCommandHandler(string commentId)
        {
            LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        }

        private void OptionsCommentCommandHandler(BoardCommentItem boardCommentItem)
        {
            OpenOptionsCommentDialogAsync(boardCommentItem).ConfigureAwait(false);
        }

        private void OptionsAnswerCommandHandler(BoardAnswerItem boardAnswerItem)
        {
            OpenOptionsAnswerDialogAsync(boardAnswerItem).ConfigureAwait(false);
        }

        private void TextOverflowClickCommandHandler(BoardAnswerItem answerItem)
        {
            // Runs synchronously, unlike the other handlers, because the toggle needs no service
            // call.
            ExpandOrContractAnswer(answerItem);
        }

        private void OpenDocumentCommandHandler(DocumentItem document)
        {
            OpenDocumentAsync(document).ConfigureAwait(false);
        }

        private void OpenImageCommandHandler(string image)
        {
            // Starts the image opening without awaiting it; concurrent taps are rejected by
            // isOpeningImage.
            OpenImageAsync(image).ConfigureAwait(false);
        }

        #endregion
    }
}
