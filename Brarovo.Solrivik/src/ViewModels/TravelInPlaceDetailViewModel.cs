/*
 * View model for a place detail screen. It loads the place content, an ambassador profile for
 * recommended places, and comments fetched page by page with their answers. It lets the user add
 * and delete comments and answers, open a rating popup, call a phone number, open a map and open
 * web links. EnsureDataInitializationAsync has to finish before comment actions run, because an
 * instance built from an id has no TravelInPlaceItem until the load succeeds. The isSubmitting
 * flag is shared so that only one comment or answer is sent at a time. The commentsRequest page
 * counter and retryCommentsPage keep paging in step across refreshes and failed loads.
 */
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInPlaceDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Used as the MessagingCenter message name in SendAnswerCommentCommandHandler, with the
        /// comment id sent as the sender object.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        /// <summary>
        /// Both services are resolved through DependencyService when the field initializers run,
        /// before any constructor body.
        /// </summary>
        private readonly ITravelInService travelInService = DependencyService.Get<ITravelInService>();
        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();
        /// <summary>
        /// Both requests are built once from the place id; commentsRequest also holds the comment
        /// page counter that Reset and IncrementPage change.
        /// </summary>
        private readonly TravelInPlaceRequest travelInPlaceRequest;
        private readonly ArticleCommentRequest commentsRequest;
        /// <summary>
        /// Read once in the constructor; every comment and answer item this class creates is built
        /// with it.
        /// </summary>
        private readonly GecoUser currentUser;

        /// <summary>
        /// Shared by SendCommentAsync and SendAnswerAsync, so a second send started while one is in
        /// flight returns null at once.
        /// </summary>
        private bool isSubmitting = false;
        /// <summary>
        /// Set only at the end of a load that did not throw, so a failed load leaves it false and
        /// the next EnsureDataInitializationAsync tries again.
        /// </summary>
        private bool dataHasBeenInitialized = false;
        private bool isResfreshing = false;
        private bool noComments = false;
        /// <summary>
        /// True while a comment page request is outstanding or after one failed;
        /// LoadMoreCommentsAsync then asks for the same page again instead of advancing.
        /// </summary>
        private bool retryCommentsPage = false;

        private TravelInPlaceItem travelInPlaceItem;
        private CommentsObservableCollection _comments;

        /// <summary>
        /// When set, GetTrackUrl uses it as the analytics path prefix instead of building one from
        /// the place id.
        /// </summary>
        public string FriendlyUrl { get; set; }

        public bool IsRefreshing
        {
            get => isResfreshing;
            set => SetProperty(ref isResfreshing, value);
        }

        public bool NoComments
        {
            get => noComments;
            set => SetProperty(ref noComments, value);
        }

        public TravelInPlaceItem TravelInPlaceItem
        {
            get => travelInPlaceItem;
            set => SetProperty(ref travelInPlaceItem, value);
        }

        public CommentsObservableCollection Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        public ICommand RefreshCommand { get; }
        public ICommand SendAnswerCommentCommand { get; }
        public ICommand LoadMoreCommentsCommand { get; set; }
        public ICommand OptionsCommentCommand { get; }
        public ICommand OptionsAnswerCommand { get; }
        public ICommand LoadMoreAnswersCommand { get; }
        public ICommand TextOverflowClickCommand { get; }
        public ICommand OpenRatingPopupCommand { get; }

        public Xamarin.Forms.Command<string> PhoneTapCommand { get; private set; }
        public Xamarin.Forms.Command<CoordinateItem> MapTapCommand { get; private set; }
        public Xamarin.Forms.Command<string> OpenUriTapCommand { get; private set; }

        // Constructors

        public TravelInPlaceDetailViewModel(TravelInPlaceItem travelInPlaceItem) : this(travelInPlaceItem.IdPlaceItem)
            => TravelInPlaceItem = travelInPlaceItem;
        /// <summary>
        /// Builds from an id only, so TravelInPlaceItem stays null until LoadTravelInPlaceAsync
        /// runs; the overload taking an item chains here and then assigns the item. Comments starts
        /// empty so that later Add and AddRange calls have a collection to work on.
        /// </summary>
        public TravelInPlaceDetailViewModel(string travelInPlaceId)
        {
            travelInPlaceRequest = new TravelInPlaceRequest(travelInPlaceId);
            commentsRequest = new ArticleCommentRequest(travelInPlaceId);
            currentUser = Facades.Get<Services.IInetGecoUserService>().OwnUser;
            Comments = new CommentsObservableCollection();
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<TravelInCommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<TravelInAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<TravelInAnswerItem>(TextOverflowClickCommandHandler);
            OpenRatingPopupCommand = new Command(OpenRatingPopupCommandHandler);
            PhoneTapCommand = new Command<string>(PhoneTapCommandHandler);
            MapTapCommand = new Command<CoordinateItem>(MapTapCommandHandler);
            OpenUriTapCommand = new Command<string>(OpenUriTapCommandHandler);
        }

        // Methods

        public Task EnsureDataInitializationAsync()
        {
            // The first load does not invalidate the cache; later calls return a completed task
            // and do no work.
            if (!dataHasBeenInitialized)
                return LoadTravelInPlaceAsync(false);

            // Task.FromResult(true) is a Task<bool>, returned here as a plain already-finished
            // Task.
            return Task.FromResult(true)!;
        }

        public void TrackDetail()
            => GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), TravelInPlaceItem?.TitleContent));

        public async Task<ICommentRow?> SendCommentAsync(string comment)
        {
            // This check sits outside the try so that returning here does not run the finally and
            // clear the flag that another send still owns.
            if (isSubmitting)
                return null;

            try
            {
                if (string.IsNullOrWhiteSpace(comment) || isSubmitting)
                    return null;

                isSubmitting = true;

                // Needs TravelInPlaceItem to be loaded; if it is null, the exception is caught
                // below, logged, and null is returned. The text is trimmed before it is sent.
                var request = new ArticleAddCommentRequest(TravelInPlaceItem.IdPlaceItem, comment.Trim());
                var commentResponse = await travelInService.SendCommentAsync(request);

                if (commentResponse != null)
                {
                    var newCommentItem = new TravelInCommentItem(commentResponse, currentUser);
                    Comments.Add(newCommentItem);
                    TravelInPlaceItem.CountComments++;
                    // NoComments is false when there is at least one comment or comments are not
                    // allowed. For example, a count that goes from 0 to 1 on an open place sets it
                    // to false.
                    NoComments = TravelInPlaceItem.CountComments > 0 || !TravelInPlaceItem.AllowsComments ? false : true;

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), TravelInPlaceItem.TitleContent);

                    // The new row is returned; null means blank text, a send already running, a
                    // null response or an exception.
                    return newCommentItem;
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

        public async Task<ICommentRow?> SendAnswerAsync(string commentId, string comment)
        {
            if (isSubmitting)
                return null;

            try
            {
                // A missing comment id is rejected in the same way as blank text, without
                // contacting the service.
                if (string.IsNullOrWhiteSpace(comment) || isSubmitting || string.IsNullOrEmpty(commentId))
                    return null;

                isSubmitting = true;

                ArticleAddAnswerToCommentRequest request = new ArticleAddAnswerToCommentRequest(commentId, comment.Trim());
                ArticleAnswer answerResponse = await travelInService.SendAnswerToCommentAsync(request);

                if (answerResponse != null)
                {
                    var newAnswerItem = new TravelInAnswerItem(answerResponse, currentUser);
                    Comments.Add(newAnswerItem, true);

                    // The parent is looked up through the collection after the answer is added,
                    // and its AnswerCount is raised only when it is a TravelInCommentItem.
                    if (Comments.GetParentComment(newAnswerItem) is TravelInCommentItem parentComment)
                        parentComment.AnswerCount++;

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), TravelInPlaceItem.TitleContent);

                    return newAnswerItem;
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


        // Auxiliary methods

        private async Task LoadTravelInPlaceAsync(bool invalidateCache)
        {
            try
            {
                // invalidateCache is false on first load and true on refresh.
                TravelInPlaceContent travelInPlaceContent = await travelInService.GetPlaceAsync(travelInPlaceRequest, invalidateCache);

                // An existing item is reloaded in place, so the instance passed to the constructor
                // and any bindings to it are kept; otherwise a new item is created.
                if (TravelInPlaceItem != null)
                    TravelInPlaceItem.Reload(travelInPlaceContent);
                else
                    TravelInPlaceItem = new TravelInPlaceItem(travelInPlaceContent);

                // The ambassador profile is fetched only for recommended places.
                if (TravelInPlaceItem != null && TravelInPlaceItem.IsRecommended)
                    await LoadAmbassadorAsync();

                // The comment list restarts from the first page: the collection is cleared, the
                // request page is reset and the retry flag is cleared, so the next
                // LoadMoreCommentsAsync advances normally.
                Comments?.Clear();
                commentsRequest.Reset();
                retryCommentsPage = false;
                var comments = await travelInService.GetCommentsAsync(commentsRequest);
                if (comments != null)
                    Comments.AddRange(comments.Select(c => new TravelInCommentItem(c, currentUser)).ToList<IParentCommentRow>());

                // The same rule as after add and remove: true only when the count is zero or less
                // and comments are allowed.
                NoComments = TravelInPlaceItem.CountComments <= 0 && TravelInPlaceItem.AllowsComments;

                dataHasBeenInitialized = true;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadAmbassadorAsync()
        {
            try
            {
                // The service is told not to show a retry modal, retry toast or popup for this
                // call; a failure reaches the catch below, which sets a placeholder ambassador.
                ServiceConfiguration config = new ServiceConfiguration
                {
                    RetryModal = false,
                    RetryToast = false,
                    AvoidPopupException = true,
                    AvoidExceptionHandling = true
                };

                GecoUserRequest request = new GecoUserRequest(TravelInPlaceItem.AmbassadorUsername);
                GecoUser ambassador = await gecoUserService.GetGecoUserAsync(request, config);

                TravelInPlaceItem.AmbassadorUser = new InetGecoUserItem(ambassador);
                // A default profile image is used when the fetched user has no photo.
                TravelInPlaceItem.AmbassadorUser.Photo = TravelInPlaceItem.AmbassadorUser.Photo ?? "ic_profile.png";
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                // On any failure the place still gets an ambassador object with the default photo,
                // so the ambassador is not left unset.
                TravelInPlaceItem.AmbassadorUser = new InetGecoUserItem() { Photo = "ic_profile.png" };
            }
        }

        private async Task RefreshAsync()
        {
            // LoadTravelInPlaceAsync catches its own exceptions, so IsRefreshing is always set
            // back to false.
            IsRefreshing = true;
            await LoadTravelInPlaceAsync(true);
            IsRefreshing = false;
        }

        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                // More comments are fetched only while fewer top-level comments are loaded than
                // the place's count. For example, 20 loaded of 35 fetches more; 35 of 35 does
                // nothing.
                if (Comments != null && Comments.ParentCommentsCount < TravelInPlaceItem.CountComments)
                {
                    // The page is advanced before the request unless the previous request
                    // failed, in which case the same page is asked for again.
                    if (!retryCommentsPage)
                        commentsRequest.IncrementPage();
                    // The flag is cleared only after a non-null response. If page 3 returns null
                    // or throws, the next call skips IncrementPage and requests page 3 again.
                    retryCommentsPage = true;

                    var comments = await travelInService.GetCommentsAsync(commentsRequest);
                    if (comments != null)
                    {
                        retryCommentsPage = false;
                        Comments.AddRange(comments.Select(c => new TravelInCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                // Nothing happens if the id does not resolve to a TravelInCommentItem or the
                // comment has no answer request.
                var comment = Comments.GetParentComment(commentId) as TravelInCommentItem;

                if (comment == null || comment.AnswerRequest == null)
                    return;

                var answers = await travelInService.GetAnswersAsync(comment.AnswerRequest);

                if (answers != null)
                {
                    Comments.AddRange(answers.Select(a => new TravelInAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                    // Unlike comment paging, the answer page advances only after a successful
                    // fetch, so a failed fetch leaves the same page to be requested next time.
                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RemoveCommentAsync(TravelInCommentItem commentItem)
        {
            try
            {
                var request = new ArticleRemoveCommentRequest(commentItem.IdComment);
                bool removed = await travelInService.RemoveCommentAsync(request);

                // The row and the count change only after the service confirms the deletion;
                // NoComments is then worked out again with the same rule used after adding.
                if (removed == true)
                {
                    Comments.Remove(commentItem);
                    TravelInPlaceItem.CountComments--;
                    NoComments = TravelInPlaceItem.CountComments > 0 || !TravelInPlaceItem.AllowsComments ? false : true;

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), TravelInPlaceItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void ExpandOrContractAnswer(TravelInAnswerItem? travelInAnswerItem)
        {
            if (travelInAnswerItem == null)
                return;

            // Flips the expanded state of the answer text.
            travelInAnswerItem.IsExpanded = !travelInAnswerItem.IsExpanded;

            // The item is passed as both the old and the new answer, so the collection handles
            // that same row again after IsExpanded changes.
            Comments.ReplaceAnswer(travelInAnswerItem, travelInAnswerItem);
        }

        private async Task RemoveAnswerAsync(TravelInAnswerItem answerItem)
        {
            try
            {
                // A null answer returns before any request is made.
                if (answerItem == null)
                    return;

                var request = new ArticleRemoveAnswerRequest(answerItem.IdAnswer);
                var removed = await travelInService.RemoveAnswerAsync(request);

                if (removed == true)
                {
                    Comments.Remove(answerItem);

                    // The parent comment's AnswerCount is lowered only when the parent is found as
                    // a TravelInCommentItem.
                    if (Comments.GetParentComment(answerItem) is TravelInCommentItem parentComment)
                        parentComment.AnswerCount--;

                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), TravelInPlaceItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task OpenOptionsCommentDialogAsync(TravelInCommentItem? travelInCommentItem)
        {
            try
            {
                if (travelInCommentItem == null)
                    return;

                var dialogResult = string.Empty;

                // On Android the sheet has a title and no cancel button; on other platforms it has
                // a cancel button and no title. Owners are offered delete; others are offered
                // report.
                if (Device.RuntimePlatform == "Android")
                {
                    if (travelInCommentItem.IsOwner == true)
                    {
                        dialogResult = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        dialogResult = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);
                    }
                }
                else
                {
                    if (travelInCommentItem.IsOwner == true)
                    {
                        dialogResult = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        dialogResult = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
                    }
                }

                // Only the delete choice is acted on here. It opens a confirmation dialog on the
                // main thread, and the yes callback starts RemoveCommentAsync without awaiting it.
                if (dialogResult == TextResources.is_feed_delete)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no, (sender, e) =>
                        {
                            RemoveCommentAsync(travelInCommentItem).ConfigureAwait(false);
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task OpenOptionsAnswerDialogAsync(TravelInAnswerItem? answerItem)
        {
            try
            {
                // The answer sheet offers only delete, with the same platform split as comments,
                // and a delete choice removes the answer at once without a confirmation dialog.
                var dialogResult = string.Empty;

                if (Device.RuntimePlatform == "Android")
                    dialogResult = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                else
                    dialogResult = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);

                if (dialogResult == TextResources.is_feed_delete)
                    await RemoveAnswerAsync(answerItem);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task OpenRatingPopupAsync()
        {
            try
            {
                // The rating popup gets its own view model built around the current place item.
                await Navigation.PushPopupAsync(new TravelInRatingPopup { BindingContext = new TravelInRatingViewModel(TravelInPlaceItem) }, true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private string GetTrackUrl()
        {
            // Without FriendlyUrl, builds "/travelin/article/{id}" and asks the facade for a
            // friendly version. If the path comes back unchanged, the id is replaced by the title:
            // id "p1" and title "Beach" give "/travelin/article/Beach". With FriendlyUrl "/x", the
            // result is "/x/Beach".
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var urlGAnalytics = "/travelin/article" + "/" + TravelInPlaceItem?.IdPlaceItem;
                List<string?> aRoutes = new List<string?> { "/travelin", "/travelin/article" };

                var urlFriendly = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(urlGAnalytics, aRoutes, TravelInPlaceItem?.TitleContent);

                if (urlFriendly.Equals(urlGAnalytics))
                    urlFriendly = urlFriendly.Replace(TravelInPlaceItem?.IdPlaceItem, TravelInPlaceItem?.TitleContent);

                return urlFriendly;
            }
            else
                return FriendlyUrl + "/" + TravelInPlaceItem?.TitleContent;
        }

        // Event handlers

        private void RefreshCommandHandler()
            => RefreshAsync().ConfigureAwait(false);

        /// <summary>
        /// Posts the comment id so that a subscriber can open the keyboard to answer that comment.
        /// </summary>
        private void SendAnswerCommentCommandHandler(string commentId)
        {
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        /// <summary>
        /// Like the other async handlers, the task is started and not awaited; each async method
        /// catches and logs its own exceptions.
        /// </summary>
        private void LoadMoreCommentsCommandHandler()
            => LoadMoreCommentsAsync().ConfigureAwait(false);

        private void LoadMoreAnswersCommandHandler(string commentId)
            => LoadMoreAnswersAsync(commentId).ConfigureAwait(false);

        private void OptionsCommentCommandHandler(TravelInCommentItem travelInCommentItem)
            => OpenOptionsCommentDialogAsync(travelInCommentItem).ConfigureAwait(false);

        private void OptionsAnswerCommandHandler(TravelInAnswerItem travelInAnswerItem)
            => OpenOptionsAnswerDialogAsync(travelInAnswerItem).ConfigureAwait(false);

        private void TextOverflowClickCommandHandler(TravelInAnswerItem? travelInAnswerItem)
            => ExpandOrContractAnswer(travelInAnswerItem);

        private void OpenRatingPopupCommandHandler()
            => OpenRatingPopupAsync().ConfigureAwait(false);

        private void PhoneTapCommandHandler(string phone)
            => PlatformService.MakeCall(phone);

        private void MapTapCommandHandler(CoordinateItem Location)
        {
            // Uses "latitude,longitude", for example "41.38,2.17", when both parts are present;
            // otherwise it uses the place address.
            var pos = Location != null && !string.IsNullOrEmpty(Location.Latitude) && !string.IsNullOrEmpty(Location.Longitude) ? $"{Location.Latitude},{Location.Longitude}" : TravelInPlaceItem.Address;
            PlatformService.OpenMap(string.Empty, pos);
        }

        private void OpenUriTapCommandHandler(string url)
        {
            try
            {
                if (!RouterUtils.IsExternalURL(url.Trim()))
                    url = $"https://{url}";

                Device.OpenUri(new Uri(url));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
