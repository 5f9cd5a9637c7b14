/*
 * Drives the detail screen for one board event. It loads the event and its first page of comments,
 * pages in more comments and per-comment answers, posts and deletes comments and answers, and
 * sends analytics for each of these. Paging state lives in two places: commentsRequest, which is
 * reset on every full load and advanced by load-more, and each comment's own AnswerRequest.
 * Comments and answers share one CommentsObservableCollection, with answers attached under their
 * parent comment. CommentText is shared by both send methods and is cleared after a successful
 * post, while isSubmitting blocks a second send while one is still pending.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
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
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
  public class BoardEventViewModel : BaseViewModel
  {
    /// <summary>
    /// Message name that SendAnswerCommentCommandHandler sends through MessagingCenter, with the
    /// comment id passed as the sender.
    /// </summary>
    public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

    /// <summary>
    /// When set, GetTrackUrl uses it as the analytics path prefix instead of resolving one from
    /// routes.
    /// </summary>
    public string FriendlyUrl { get; set; }

    private readonly IBoardsService boardsService = DependencyService.Get<IBoardsService>();
    private readonly BoardEventRequest boardEventRequest;
    private readonly ArticleCommentRequest commentsRequest;

    /// <summary>
    /// Shared by SendCommentAsync and SendAnswerAsync so only one post is in flight at a time; each
    /// method resets it in finally, so a failed post does not leave sending blocked.
    /// </summary>
    private bool isSubmitting;
    private bool isResfreshing;

    private string commentText;
    private string userImage;

    private readonly GecoUser currentUser;
    private BoardsEventItem boardEventItem;
    private CommentsObservableCollection _comments;

    #region Properties

    public bool IsRefreshing { get => isResfreshing; set => SetProperty(ref isResfreshing, value); }

    public string CommentText { get => commentText; set => SetProperty(ref commentText, value); }
    public string UserImage { get => userImage; set => SetProperty(ref userImage, value); }

    public BoardsEventItem BoardEventItem { get => boardEventItem; set => SetProperty(ref boardEventItem, value); }

    public CommentsObservableCollection Comments { get => _comments; set => SetProperty(ref _comments, value); }

    #endregion

    #region Commands

    public ICommand RefreshCommand { get; }

    public ICommand SendAnswerCommentCommand { get; }

    public ICommand LoadMoreCommentsCommand { get; set; }
    public ICommand OptionsCommentCommand { get; }

    public ICommand OptionsAnswerCommand { get; }

    public ICommand LoadMoreAnswersCommand { get; }

    public ICommand TextOverflowClickCommand { get; }

    #endregion

    /// <summary>
    /// Both requests are keyed by boardId. BoardEventItem stays null here until LoadBoardEventAsync
    /// creates it, unless the other constructor sets it. If no login data is stored, the
    /// null-conditional passes null to GetUrlImageProfile.
    /// </summary>
    public BoardEventViewModel(string boardId) : base(null)
    {
      boardEventRequest = new BoardEventRequest(boardId);
      commentsRequest = new ArticleCommentRequest(boardId);
      currentUser = Facades.Get<Services.IInetGecoUserService>().OwnUser;
      Comments = new CommentsObservableCollection();

      #region Commands

      RefreshCommand = new Command(RefreshCommandHandler);
      SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
      LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
      LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
      OptionsCommentCommand = new Command<BoardCommentItem>(OptionsCommentCommandHandler);
      OptionsAnswerCommand = new Command<BoardAnswerItem>(OptionsAnswerCommandHandler);
      TextOverflowClickCommand = new Command<BoardAnswerItem>(TextOverflowClickCommandHandler);

      #endregion

      UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);
    }

    /// <summary>
    /// Setting BoardEventItem makes LoadBoardEventAsync call Reload on this instance instead of
    /// replacing it, so the object passed in is updated in place.
    /// </summary>
    public BoardEventViewModel(BoardsEventItem boardEvent) : this(boardEvent.IdBoardsItem)
    {
      BoardEventItem = boardEvent;
    }


    #region [Public Methods]
    /// <summary>
    /// Uses cached data (invalidateCache false); only RefreshAsync forces a reload from the
    /// service.
    /// </summary>
    public Task InitializeAsync()
    {
      return LoadBoardEventAsync(false);
    }

    /// <summary>
    /// Returns the added row, or null when the text is blank, a send is already running, the
    /// service returns null or an exception was logged.
    /// </summary>
    public async Task<ICommentRow> SendCommentAsync()
    {
      if (isSubmitting)
        return null;

      try
      {
        if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting)
          return null;

        isSubmitting = true;

        // BoardEventItem must be loaded by now; if it is null, the exception is caught and logged
        // and null is returned.
        var response = await boardsService.SendCommentAsync(new ArticleAddCommentRequest(BoardEventItem.IdBoardsItem, CommentText.Trim()));
        if (response != null)
        {
          var commentItem = new BoardCommentItem(response, currentUser);
          Comments.Add(commentItem);
          CommentText = string.Empty;
          // The local count is kept in step because LoadMoreCommentsAsync compares it with
          // ParentCommentsCount to decide whether more pages exist.
          BoardEventItem.CountComments++;
          GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), BoardEventItem.TitleContent);
          return commentItem;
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
    /// commentId names the parent comment; a null or empty id returns null without calling the
    /// service.
    /// </summary>
    public async Task<ICommentRow> SendAnswerAsync(string commentId)
    {
      if (isSubmitting)
        return null;

      try
      {
        if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || string.IsNullOrEmpty(commentId))
          return null;

        isSubmitting = true;

        ArticleAnswer response = await boardsService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));

        if (response != null)
        {
          CommentText = string.Empty;
          BoardAnswerItem answerItem = new BoardAnswerItem(response, currentUser);
          Comments.Add(answerItem, true);
          // The parent is found after the answer is added; its AnswerCount changes only if the
          // parent is a BoardCommentItem.
          var parentComment = Comments.GetParentComment(answerItem) as BoardCommentItem;
          if (parentComment != null)
            parentComment.AnswerCount++;

          GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), BoardEventItem.TitleContent);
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

    #endregion

    #region [Private Methods]
    /// <summary>
    /// The event is fetched first, then Comments is cleared and commentsRequest reset, so the first
    /// comment page is fetched again. The page-view event is sent in finally even when loading
    /// failed, with a null title if no event was ever loaded.
    /// </summary>
    async Task LoadBoardEventAsync(bool invalidateCache)
    {
      try
      {
        var articleResponse = await boardsService.GetBoardEventAsync(boardEventRequest, invalidateCache);
        if (BoardEventItem != null)
          BoardEventItem.Reload(articleResponse);
        else
          BoardEventItem = new BoardsEventItem(articleResponse);

        Comments?.Clear();
        commentsRequest.Reset();

        var commentsResponse = await boardsService.GetCommentsAsync(commentsRequest);
        if (commentsResponse != null)
        {
          // Only top-level comments are added here; answers arrive later through
          // LoadMoreAnswersAsync.
          Comments.AddRange(commentsResponse.Select(c => new BoardCommentItem(c, currentUser)).ToList<IParentCommentRow>());
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
      finally
      {
        GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), BoardEventItem?.TitleContent));
      }
    }

    /// <summary>
    /// Passes invalidateCache true, so the service is asked to bypass its cache.
    /// </summary>
    private async Task RefreshAsync()
    {
      IsRefreshing = true;
      await LoadBoardEventAsync(true);
      IsRefreshing = false;
    }

    async Task LoadMoreCommentsAsync()
    {
      try
      {
        // For example, with 20 parent comments shown and CountComments 35, the next page is
        // requested; once 35 are shown, nothing is fetched. The page number is advanced before the
        // request is sent.
        if (Comments != null && Comments.ParentCommentsCount < BoardEventItem.CountComments)
        {
          commentsRequest.IncrementPage();
          var commentsResponse = await boardsService.GetCommentsAsync(commentsRequest);
          if (commentsResponse != null)
          {
            Comments.AddRange(commentsResponse.Select(c => new BoardCommentItem(c, currentUser)).ToList<IParentCommentRow>());
          }
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    /// <summary>
    /// Each comment carries its own AnswerRequest. Its page advances only after a non-null
    /// response, and a comment with no AnswerRequest is skipped.
    /// </summary>
    async Task LoadMoreAnswersAsync(string commentId)
    {
      try
      {
        var boardCommentItem = Comments.GetParentComment(commentId) as BoardCommentItem;
        if (boardCommentItem == null || boardCommentItem.AnswerRequest == null)
          return;

        var answersResponse = await boardsService.GetAnswersAsync(boardCommentItem.AnswerRequest);
        if (answersResponse != null)
        {
          Comments.AddRange(answersResponse.Select(a => new BoardAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), boardCommentItem, true);
          boardCommentItem.AnswerRequest.IncrementPage();
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    /// <summary>
    /// The row is removed and the count lowered only when the service reports success, which keeps
    /// the load-more comparison correct.
    /// </summary>
    async Task RemoveCommentAsync(BoardCommentItem commentItem)
    {
      try
      {
        if (await boardsService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment)))
        {
          Comments.Remove(commentItem);
          BoardEventItem.CountComments--;
          GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), BoardEventItem.TitleContent);
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    /// <summary>
    /// A null item is ignored; otherwise IsExpanded flips and ReplaceAnswer is called with the same
    /// item as both arguments.
    /// </summary>
    void ExpandOrContractAnswer(BoardAnswerItem boardAnswerItem)
    {
      if (boardAnswerItem == null)
        return;

      boardAnswerItem.IsExpanded = !boardAnswerItem.IsExpanded;
      Comments.ReplaceAnswer(boardAnswerItem, boardAnswerItem);
    }

    /// <summary>
    /// The parent comment is looked up after the answer has already been removed from Comments.
    /// </summary>
    async Task RemoveAnswerAsync(BoardAnswerItem answerItem)
    {
      try
      {
        if (answerItem == null)
          return;

        if (await boardsService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer)))
        {
          Comments.Remove(answerItem);
          var parentComment = Comments.GetParentComment(answerItem) as BoardCommentItem;
          if (parentComment != null)
            parentComment.AnswerCount--;

          GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), BoardEventItem.TitleContent);
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    /// <summary>
    /// Android shows a title and no cancel button, while other platforms show no title and a cancel
    /// button. Owners are offered delete and everyone else report; only the delete choice is acted
    /// on here.
    /// </summary>
    async Task OpenOptionsCommentDialogAsync(BoardCommentItem boardCommentItem)
    {
      try
      {
        if (boardCommentItem == null)
          return;

        string result;
        if (Device.RuntimePlatform == Device.Android)
        {
          if (boardCommentItem.IsOwner)
            result = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
          else
            result = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);
        }
        else
        {
          if (boardCommentItem.IsOwner)
            result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
          else
            result = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
        }

        // The chosen button is identified by comparing it with the localized label text.
        if (result == TextResources.is_feed_delete)
        {
          // The confirmation dialog is shown on the main thread; its callback starts
          // RemoveCommentAsync without awaiting it.
          Device.BeginInvokeOnMainThread(async () =>
          {
            await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no, (sender, param) =>
            {
              RemoveCommentAsync(boardCommentItem).ConfigureAwait(false);
            });
          });
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    /// <summary>
    /// Offers only delete, and on that choice removes the answer directly, with no confirmation
    /// dialog.
    /// </summary>
    async Task OpenOptionsAnswerDialogAsync(BoardAnswerItem answerItem)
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

        if (result == TextResources.is_feed_delete)
          await RemoveAnswerAsync(answerItem);
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    /// <summary>
    /// Example: with FriendlyUrl empty, id "42" and title "Fair", the route is "/boards/event/42".
    /// If the facade returns it unchanged, the id is replaced by the title, giving
    /// "/boards/event/Fair". With FriendlyUrl "/news", the result is "/news/Fair".
    /// </summary>
    string GetTrackUrl()
    {
      if (string.IsNullOrEmpty(FriendlyUrl))
      {
        var route = $"/boards/event/{BoardEventItem?.IdBoardsItem}";
        var routeList = new System.Collections.Generic.List<string> { "/boards" };
        var routeTranslate = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(route, routeList, BoardEventItem?.TitleContent);
        if (routeTranslate.Equals(route) && !string.IsNullOrEmpty(BoardEventItem?.IdBoardsItem))
        {
          routeTranslate = routeTranslate.Replace(BoardEventItem?.IdBoardsItem, BoardEventItem?.TitleContent);
        }
        return routeTranslate;
      }
      return $"{FriendlyUrl}/{BoardEventItem?.TitleContent}";
    }

    #endregion

    #region Command Handler

    /// <summary>
    /// Command handlers start the async work without awaiting it; exceptions are caught and logged
    /// in the methods they call.
    /// </summary>
    void RefreshCommandHandler()
    {
      RefreshAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Only signals the view with the comment id; the answer itself is posted later by
    /// SendAnswerAsync.
    /// </summary>
    void SendAnswerCommentCommandHandler(string commentId)
    {
      MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
    }

    void LoadMoreCommentsCommandHandler()
    {
      LoadMoreCommentsAsync().ConfigureAwait(false);
    }

    void LoadMoreAnswersCommandHandler(string commentId)
    {
      LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
    }

    void OptionsCommentCommandHandler(BoardCommentItem boardCommentItem)
    {
      OpenOptionsCommentDialogAsync(boardCommentItem).ConfigureAwait(false);
    }

    void OptionsAnswerCommandHandler(BoardAnswerItem boardAnswerItem)
    {
      OpenOptionsAnswerDialogAsync(boardAnswerItem).ConfigureAwait(false);
    }

    void TextOverflowClickCommandHandler(BoardAnswerItem answerItem)
    {
      ExpandOrContractAnswer(answerItem);
    }

    #endregion
  }
}
