/*
 * Loads one challenge's comments into a CommentsObservableCollection, where parent comments and
 * their answers share one list. It keeps the challenge's comment count and each comment's answer
 * count in step as items are sent or removed. The page opens the keyboard through MessagingCenter,
 * then calls SendCommentAsync or SendAnswerAsync with the shared CommentText; both refuse blank
 * text and use isSubmitting to allow one send at a time. Likes flip local state before the
 * request. Answers load page by page through each comment's AnswerRequest. The options sheet leads
 * to a confirmed delete or a reusable report page.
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
    /// <summary>
    /// The comments of a challenge of the challenge home, each with its first answers: sent, answered,
    /// liked, deleted and reported as JoinLifeCommentsViewModel does for JoinLife.
    /// </summary>
    public class ZCHCommentsViewModel : BaseViewModel
    {
        private readonly IZCHService zchService = DependencyService.Get<IZCHService>();
        private readonly ZCHCommentRequest commentsRequest;
        /// <summary>
        /// Read once when the view model is built; every comment and answer item created here is
        /// given this user.
        /// </summary>
        private readonly GecoUser currentUser = Facades.Get<IInetGecoUserService>().OwnUser;
        /// <summary>
        /// Created on the first report and reused afterwards, as NavigateToCommentReportPageAsync
        /// shows.
        /// </summary>
        private ZCHReportCommentPage zchReportCommentPage;
        /// <summary>
        /// Shared by comments and answers, so a comment send in flight also blocks an answer send
        /// until it finishes.
        /// </summary>
        private bool isSubmitting;
        private string commentText;

        public string LogoNavigationBar { get; }

        /// <summary>
        /// Taken from the stored login data; with no stored login, null is passed to
        /// GetUrlImageProfile.
        /// </summary>
        public string UserImage { get; } = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);

        public string CommentText
        {
            get => commentText;
            set => SetProperty(ref commentText, value);
        }

        public ZCHChallengeItem Challenge { get; }

        public CommentsObservableCollection Comments { get; } = new CommentsObservableCollection();

        public ICommand SendAnswerCommentCommand { get; }
        public ICommand LoadMoreAnswersCommand { get; }
        public ICommand OptionsCommentCommand { get; }
        public ICommand OptionsAnswerCommand { get; }
        public ICommand TextOverflowClickCommand { get; }
        public ICommand LikeCommentCommand { get; }
        public ICommand LikeAnswerCommand { get; }

        public ZCHCommentsViewModel(ZCHChallengeItem challenge) : base(null)
        {
            Challenge = challenge;
            // The comment list's request is built once from the challenge id and kept for the life
            // of the view model.
            commentsRequest = new ZCHCommentRequest(Challenge.IdChallenge);
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.ZCH["imageNavigationBar"].ToString());
            // Only the page opens the keyboard; the answer is sent later through SendAnswerAsync.
            SendAnswerCommentCommand = new Command<string>(commentId => MessagingCenter.Instance.Send(commentId, JoinLifeCommentsViewModel.OPEN_KEYBOARD_TO_ANSWER_COMMENT));
            LoadMoreAnswersCommand = new Command<string>(commentId => LoadMoreAnswersAsync(commentId).ConfigureAwait(false));
            OptionsCommentCommand = new Command<ZCHCommentItem>(comment => OpenOptionsCommentDialogAsync(comment).ConfigureAwait(false));
            OptionsAnswerCommand = new Command<JoinLifeAnswerItem>(answer => OpenOptionsAnswerDialogAsync(answer).ConfigureAwait(false));
            TextOverflowClickCommand = new Command<JoinLifeAnswerItem>(ExpandOrContractAnswer);
            LikeCommentCommand = new Command<ZCHCommentItem>(comment => LikeCommentAsync(comment).ConfigureAwait(false));
            LikeAnswerCommand = new Command<JoinLifeAnswerItem>(answer => LikeAnswerAsync(answer).ConfigureAwait(false));
            // Loading starts from the constructor and is not awaited, so Comments fills in after
            // the page has bound to it.
            LoadCommentsAsync().ConfigureAwait(false);
        }

        private async Task LoadCommentsAsync()
        {
            try
            {
                commentsRequest.Reset();
                var comments = await zchService.GetCommentsAsync(commentsRequest);
                // A null result adds an empty range; each comment becomes a ZCHCommentItem, and
                // the list is typed as parent rows for AddRange.
                Comments.AddRange((comments ?? Enumerable.Empty<Service.Model.ArticleComment>()).Select(c => new ZCHCommentItem(c, currentUser)).ToList<IParentCommentRow>());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Blank text is never sent, nor a second one while a send is in flight; null when nothing was posted.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting)
            {
                return null;
            }

            try
            {
                isSubmitting = true;
                // The text is trimmed before sending; the blank check above makes sure something
                // is left.
                var response = await zchService.SendCommentAsync(new ArticleAddCommentRequest(Challenge.IdChallenge, CommentText.Trim()));
                if (response != null)
                {
                    var item = new ZCHCommentItem(response, currentUser);
                    // Added only after the server returns the created comment, and the challenge's
                    // count then grows by one, for example from 5 to 6.
                    Comments.Add(item);
                    CommentText = string.Empty;
                    Challenge.CountComments++;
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
            // Reached when the server returned null or the request threw.
            return null;
        }

        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            // An answer also needs the id of the comment it belongs to.
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || string.IsNullOrEmpty(commentId))
            {
                return null;
            }

            try
            {
                isSubmitting = true;
                var response = await zchService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                if (response != null)
                {
                    CommentText = string.Empty;
                    var item = new ZCHAnswerItem(response, currentUser);
                    // The answer is added to the shared collection first, and then
                    // GetParentComment is used to find its comment and raise that comment's answer
                    // count.
                    Comments.Add(item, true);
                    if (Comments.GetParentComment(item) is ZCHCommentItem parent)
                    {
                        parent.AnswerCount++;
                    }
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

        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                // Only a ZCHCommentItem that has an AnswerRequest can load more; other rows and
                // unknown ids do nothing.
                if (Comments.GetParentComment(commentId) is ZCHCommentItem comment && comment.AnswerRequest != null)
                {
                    var response = await zchService.GetAnswersAsync(comment.AnswerRequest);
                    if (response != null)
                    {
                        Comments.AddRange(response.Select(a => new ZCHAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                        // The page advances only after a non-null response has been added, so a
                        // failed request asks for the same page next time.
                        comment.AnswerRequest.IncrementPage();
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RemoveCommentAsync(ZCHCommentItem commentItem)
        {
            try
            {
                // The comment is removed and the count lowered only when the server reports
                // success; a false result leaves the comment shown.
                if (await zchService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment)))
                {
                    Comments.Remove(commentItem);
                    Challenge.CountComments--;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Flips a long answer between "see more" and "see less"; putting the same item back redraws its row.
        /// </summary>
        private void ExpandOrContractAnswer(JoinLifeAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }
            answerItem.IsExpanded = !answerItem.IsExpanded;
            Comments.ReplaceAnswer(answerItem, answerItem);
        }

        private async Task RemoveAnswerAsync(JoinLifeAnswerItem answerItem)
        {
            try
            {
                // As with comments, the list and the parent's answer count change only when the
                // server confirms the delete.
                if (await zchService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer)))
                {
                    Comments.Remove(answerItem);
                    if (Comments.GetParentComment(answerItem) is ZCHCommentItem parent)
                    {
                        parent.AnswerCount--;
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The heart and count change at once, before the like is sent.
        /// </summary>
        private async Task LikeCommentAsync(ZCHCommentItem comment)
        {
            try
            {
                // The state flips before the request, and an exception is only logged. A comment
                // with 3 likes and ILike false shows 4 after one tap and 3 after a second; the
                // request carries only the id, not the new state.
                comment.ILike = !comment.ILike;
                comment.CountLikes = comment.ILike ? comment.CountLikes + 1 : comment.CountLikes - 1;
                await zchService.SendLikeCommentAsync(new ZCHLikeCommentRequest(comment.IdComment));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LikeAnswerAsync(JoinLifeAnswerItem answer)
        {
            try
            {
                answer.ILike = !answer.ILike;
                answer.CountLikes = answer.ILike ? answer.CountLikes + 1 : answer.CountLikes - 1;
                // Answers are liked through the same comment-like request, with the answer id in
                // place of a comment id.
                await zchService.SendLikeCommentAsync(new ZCHLikeCommentRequest(answer.IdAnswer));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The owner may delete a comment (once confirmed); anybody else may report it. Android's sheet has a
        /// title and no cancel button.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(ZCHCommentItem commentItem)
        {
            if (commentItem == null)
            {
                return;
            }

            try
            {
                bool android = Device.RuntimePlatform == "Android";
                // Only one option is offered, chosen by IsOwner, so the returned text is compared
                // against both option texts below.
                string stringSelected = await AlertUtils.DisplayActionSheet(android ? TextResources.is_feed_select_option : null, android ? null : TextResources.cancel, null,
                    commentItem.IsOwner ? TextResources.is_feed_delete : TextResources.is_feed_report);
                if (stringSelected == TextResources.is_feed_delete)
                {
                    // The confirm popup and the report navigation are posted to the main thread,
                    // so they run on the UI thread whatever thread the sheet's result came back
                    // on.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Yes starts the removal without awaiting it; No has no handler attached.
                        await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no,
                            (sender, e) => RemoveCommentAsync(commentItem).ConfigureAwait(false), null, TypePopupEnum.WARNING);
                    });
                }
                else if (stringSelected == TextResources.is_feed_report)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToCommentReportPageAsync(commentItem);
                    });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers offer only delete, which runs at once.
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(JoinLifeAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }

            try
            {
                bool android = Device.RuntimePlatform == "Android";
                if (await AlertUtils.DisplayActionSheet(android ? TextResources.is_feed_select_option : null, android ? null : TextResources.cancel, null, TextResources.is_feed_delete) == TextResources.is_feed_delete)
                {
                    // Unlike comment deletes, answer deletes get no confirmation popup.
                    await RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The report page is built once; later reports only retarget its view model.
        /// </summary>
        private async Task NavigateToCommentReportPageAsync(ZCHCommentItem commentItem)
        {
            try
            {
                if (zchReportCommentPage == null)
                {
                    // The first report builds the page with this view model's Title and the
                    // comment id.
                    zchReportCommentPage = new ZCHReportCommentPage { BindingContext = new ZCHReportCommentViewModel { Title = Title, IdComment = commentItem.IdComment } };
                }
                else
                {
                    // Later reports keep the same page and view model and change only IdComment,
                    // so any other state on that view model carries over from the previous report.
                    zchReportCommentPage.BindingContext.IdComment = commentItem.IdComment;
                }
                await PushAsync(zchReportCommentPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
