/*
 * Drives an article detail screen. It loads the article, the configured stay subcategories and
 * paged comments through the injected service, and exposes the commands the page binds to for
 * liking, commenting, answering, deleting, reporting and opening media. InitializePageAsync runs
 * the three loads in a fixed sequence, and RefreshCommand reruns that sequence. Comments holds
 * both top-level comments and their answers, and the article's comment count, each comment's
 * answer count and the paging requests are updated alongside it. Most actions also send an
 * analytics event whose path comes from GetTrackUrl, so they depend on the loaded article, the
 * stay sections and FriendlyUrl.
 */
namespace Brarovo.Solrivik.ViewModels
{
    using Comun.Localization;
    using Comun.Model;
    using Comun.Services;
    using Comun.Utils;
    using Model;
    using Pages;
    using Service.Model;
    using Service.Request;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Utils;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class ZHOldArticleDetailViewModel : Comun.ViewModels.BaseViewModel
    {
        #region EVENTS
        /// <summary>
        /// Message name sent through MessagingCenter by SendAnswerCommentCommandHandler.
        /// Subscribers of this name receive the id of the comment being answered.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT_ZH";
        #endregion

        #region VARIABLES

        /// <summary>
        /// Resolved once, when the instance is constructed. Every article, comment, answer, like
        /// and subcategory request in this class goes through it.
        /// </summary>
        readonly Brarovo.Solrivik.Service.IZHService zhService = DependencyService.Get<Brarovo.Solrivik.Service.IZHService>();
        /// <summary>
        /// Built by the public constructors from the article id. LoadZHArticleAsync passes it to
        /// the service each time the page is initialized.
        /// </summary>
        private readonly ZHArticleRequest zhArticleRequest;
        /// <summary>
        /// Carries the paging state for top-level comments. LoadCommentsAsync resets it, and
        /// LoadMoreCommentsAsync advances it one page before each fetch, so both must go through
        /// this same instance.
        /// </summary>
        private readonly ArticleCommentRequest commentsRequest;
        /// <summary>
        /// Optional base path for analytics. When it is set, GetTrackUrl builds paths from it
        /// instead of asking the friendly-URL facade, and may append a section segment to it
        /// permanently.
        /// </summary>
        public string FriendlyUrl { get; set; }

        /// <summary>
        /// Created on the first report and reused afterwards; see NavigateToCommentReportPageAsync.
        /// </summary>
        private ZHReportCommentPage zhReportCommentPage;
        /// <summary>
        /// Passed to every comment and answer item this class builds. These items are what later
        /// report IsOwner to the options dialog.
        /// </summary>
        private readonly GecoUser currentUser;

        /// <summary>
        /// Guard shared by SendCommentAsync and SendAnswerAsync. While one send is in flight,
        /// another call to either method returns null at once; the flag is cleared in finally, so a
        /// failed send does not leave it stuck.
        /// </summary>
        private bool isSubmitting;
        private bool isResfreshing;
        private string userImage;
        private string commentText;
        private ZHArticleItem zhArticleItem;
        private CommentsObservableCollection _comments;
        /// <summary>
        /// Set while an image or video is being opened. It keeps a second tap from opening another
        /// viewer until shortly after the first one has been shown.
        /// </summary>
        private bool mediaIsOpening;
        /// <summary>
        /// Filled by LoadZHStaysSectionsAsync. GetTrackUrl searches it to decide whether the
        /// article belongs to a stay section.
        /// </summary>
        private IEnumerable<ZHSubcategoriesSectionItem> zhStaySectionItems;
        #endregion

        #region PROPERTIES

        public bool IsRefreshing
        {
            get { return isResfreshing; }
            set { SetProperty(ref isResfreshing, value); }
        }

        public string UserImage
        {
            get { return userImage; }
            set { SetProperty(ref userImage, value); }
        }

        public string CommentText
        {
            get { return commentText; }
            set { SetProperty(ref commentText, value); }
        }

        public ZHArticleItem ZHArticleItem
        {
            get { return zhArticleItem; }
            set { SetProperty(ref zhArticleItem, value); }
        }

        public CommentsObservableCollection Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }

        public IEnumerable<ZHSubcategoriesSectionItem> ZHStaySectionItems
        {
            get { return zhStaySectionItems; }
            set { SetProperty(ref zhStaySectionItems, value); }
        }

        #endregion

        #region COMMANDS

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

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Shared setup for both public constructors. It wires every command, starts with an empty
        /// Comments collection, reads the current user, and builds the profile image URL from the
        /// stored login data. The null-conditional means a missing login entry passes a null photo
        /// URL to the router helper.
        /// </summary>
        private ZHOldArticleDetailViewModel() : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<ZHCommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<ZHAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<ZHAnswerItem>(TextOverflowClickCommandHandler);
            MediaTappedCommand = new Command<ZHMediaItem>(MediaTappedCommandHandler);
            LikeArticleCommand = new Command(LikeArticleCommandHandler);
            MainMediaTappedCommand = new Command(MainMediaTappedCommandHandler);

            Comments = new CommentsObservableCollection();

            currentUser = Comun.Utils.Facades.Get<Services.IInetGecoUserService>().OwnUser;

            UserImage = Comun.Utils.RouterUtils.GetUrlImageProfile(Comun.Services.PreferencesServiceFacade.GetKey<Service.Model.User>(Comun.Services.PreferencesServiceFacade.Enviroment, Comun.Utils.PreferencesKeys.LOGIN_DATA)?.UrlFoto);
        }

        /// <summary>
        /// Built from an article id alone, so ZHArticleItem stays null until LoadZHArticleAsync
        /// creates it from the service response.
        /// </summary>
        public ZHOldArticleDetailViewModel(string zhArticleItem) : this()
        {
            zhArticleRequest = new ZHArticleRequest(zhArticleItem);
            commentsRequest = new ArticleCommentRequest(zhArticleItem);
        }

        /// <summary>
        /// Uses the given item's IdArticle for both requests and shows the item right away.
        /// LoadZHArticleAsync then reloads this same instance in place instead of replacing it.
        /// </summary>
        public ZHOldArticleDetailViewModel(ZHArticleItem zhArticleItem) : this()
        {
            zhArticleRequest = new ZHArticleRequest(zhArticleItem.IdArticle);
            commentsRequest = new ArticleCommentRequest(zhArticleItem.IdArticle);

            ZHArticleItem = zhArticleItem;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Posts CommentText, trimmed, as a new top-level comment. It returns the new row, or null
        /// if the text is blank, a send is already running, the service returns null, or the call
        /// throws. On success it appends the row, clears the input, and increments CountComments.
        /// That increment keeps the "load more" comparison in LoadMoreCommentsAsync in step with
        /// what is shown.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            if (string.IsNullOrWhiteSpace(CommentText) || this.isSubmitting)
                return null;

            try
            {
                this.isSubmitting = true;

                var comment = await zhService.SendCommentAsync(new ArticleAddCommentRequest(ZHArticleItem.IdArticle, CommentText.Trim()));
                if (comment != null)
                {
                    var zhArticleCommentItem = new ZHCommentItem(comment, currentUser);

                    this.Comments.Add(zhArticleCommentItem);
                    this.CommentText = string.Empty;
                    ZHArticleItem.CountComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                    return zhArticleCommentItem;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                this.isSubmitting = false;
            }

            return null;
        }

        /// <summary>
        /// Same flow as SendCommentAsync, but it posts an answer to the comment with the given id.
        /// It also returns null for an empty id.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || string.IsNullOrEmpty(commentId))
                return null;

            try
            {
                this.isSubmitting = true;
                var answer = await zhService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                if (answer != null)
                {
                    CommentText = string.Empty;

                    var commentAnswer = new ZHAnswerItem(answer, currentUser);
                    Comments.Add(commentAnswer, true);

                    // The parent is looked up through the collection from the new answer. Its
                    // AnswerCount is bumped only if that parent is a ZHCommentItem.
                    var comment = Comments.GetParentComment(commentAnswer) as ZHCommentItem;
                    if (comment != null)
                    {
                        comment.AnswerCount++;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                    return commentAnswer;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                this.isSubmitting = false;
            }

            return null;
        }

        /// <summary>
        /// Stay sections are loaded first because the page-view event sent at the end of
        /// LoadZHArticleAsync calls GetTrackUrl, which searches ZHStaySectionItems to choose the
        /// stays path. The article is loaded before comments. Each step logs failures inside its
        /// own try block, so a failed fetch does not skip the later steps.
        /// </summary>
        public async Task InitializePageAsync()
        {
            await LoadZHStaysSectionsAsync();
            await LoadZHArticleAsync();
            await LoadCommentsAsync();
        }

        async Task LoadZHArticleAsync()
        {
            try
            {
                var article = await zhService.GetArticleAsync(zhArticleRequest);

                // Reloading the existing instance keeps any bindings to ZHArticleItem pointing at
                // the same object. A new item is created only when the page was opened by id.
                if (ZHArticleItem != null)
                {
                    ZHArticleItem.Reload(article);
                }
                else
                {
                    ZHArticleItem = new ZHArticleItem(article);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // The page view is sent even if loading failed, as long as an article is set,
                // because GetTrackUrl reads ZHArticleItem and it may still be unset here.
                if (ZHArticleItem != null)
                    GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), ZHArticleItem?.TitleContent));
            }
        }

        async Task LoadZHStaysSectionsAsync()
        {
            try
            {
                // Reads the stay category id from the ZH section of the configuration. It assumes
                // that section is a string-keyed dictionary; a missing key or a different shape
                // throws and is logged below.
                string zhStayCategory = ((Dictionary<string, object>) ConfigurationFacade.Configuration.ZH)["stayCategoryId"].ToString();
                var item = (await zhService.GetSubcategoriesAsync(new ZHSubcategoriesRequest(zhStayCategory)));
                // Each subcategory of the stay category becomes one section item. If the response
                // or its SubCategories list is null, the ObservableCollection constructor receives
                // null and throws, which lands in the catch and leaves the previous value in
                // place.
                ZHStaySectionItems = new ObservableCollection<ZHSubcategoriesSectionItem>(item?.SubCategories?.Select(c => new ZHSubcategoriesSectionItem(c)));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        async Task LoadCommentsAsync()
        {
            try
            {
                // Clearing the list and resetting the request makes a refresh start again from the
                // first page instead of appending to what was already loaded.
                this.Comments?.Clear();
                this.commentsRequest.Reset();

                var comments = await this.zhService.GetCommentsAsync(commentsRequest);
                if (comments != null)
                {
                    // Every loaded comment is wrapped with the current user before being added as
                    // a parent row.
                    this.Comments.AddRange(comments.Select(c => new ZHCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// IsRefreshing drives the page's pull-to-refresh indicator and is cleared once all three
        /// load steps have finished.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializePageAsync();
            IsRefreshing = false;
        }

        async Task LoadMoreCommentsAsync()
        {
            try
            {
                // Fetches only while fewer top-level comments are shown than the article reports.
                // For example, with 10 comments shown and a CountComments of 25, it requests the
                // next page; at 25 of 25 it does nothing.
                if (ZHArticleItem != null && Comments != null && Comments.ParentCommentsCount < ZHArticleItem.CountComments)
                {
                    // The page is advanced before the fetch. A failed fetch therefore still moves
                    // the request forward by one page.
                    this.commentsRequest.IncrementPage();

                    var comments = await this.zhService.GetCommentsAsync(commentsRequest);
                    if (comments != null)
                    {
                        this.Comments.AddRange(comments.Select(c => new ZHCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers are paged per comment through that comment's own AnswerRequest. Nothing happens
        /// if the id matches no ZHCommentItem or if the comment has no answer request.
        /// </summary>
        async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var comment = this.Comments.GetParentComment(commentId) as ZHCommentItem;
                if (comment == null || comment.AnswerRequest == null)
                    return;

                var comments = await this.zhService.GetAnswersAsync(comment.AnswerRequest);
                if (comments != null)
                {
                    // Adds the fetched answers under their parent comment. Unlike top-level
                    // comments, the page counter is advanced only after a non-null response, so a
                    // failed call retries the same page next time.
                    this.Comments.AddRange(comments.Select(a => new ZHAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Removes the comment from the list and decrements CountComments only after the service
        /// reports success. A false result leaves everything as it was.
        /// </summary>
        async Task RemoveCommentAsync(ZHCommentItem commentItem)
        {
            try
            {
                var result = await this.zhService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
                if (result)
                {
                    this.Comments.Remove(commentItem);
                    ZHArticleItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Toggles whether a long answer is shown in full, then hands the same instance to
        /// ReplaceAnswer as both the old and the new entry. The flipped IsExpanded flag is the only
        /// change.
        /// </summary>
        void ExpandOrContractAnswer(ZHAnswerItem zhAnswerItem)
        {
            if (zhAnswerItem == null)
                return;

            zhAnswerItem.IsExpanded = !zhAnswerItem.IsExpanded;
            this.Comments.ReplaceAnswer(zhAnswerItem, zhAnswerItem);
        }

        /// <summary>
        /// Deletes the answer on the server; on success it drops the answer from the list and
        /// decrements the parent's AnswerCount when a ZHCommentItem parent is found.
        /// </summary>
        async Task RemoveAnswerAsync(ZHAnswerItem answerItem)
        {
            if (answerItem == null)
                return;

            try
            {
                var result = await this.zhService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                if (result)
                {
                    this.Comments.Remove(answerItem);
                    var comment = this.Comments.GetParentComment(answerItem) as ZHCommentItem;
                    if (comment != null)
                    {
                        comment.AnswerCount--;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The like state and count are flipped locally before the request is sent, and the
        /// analytics event is chosen from the new state. For example, ILike false with CountLikes 4
        /// becomes ILike true with 5 and sends a like event; pressing again returns to false with 4
        /// and sends an unlike event.
        /// </summary>
        async Task LikeArticleAsync()
        {
            try
            {
                ZHArticleItem.ILike = !ZHArticleItem.ILike;
                ZHArticleItem.CountLikes = ZHArticleItem.ILike ? ZHArticleItem.CountLikes + 1 : ZHArticleItem.CountLikes - 1;
                await this.zhService.SendLikeAsync(new ZHLikeRequest(ZHArticleItem.IdArticle));
                if (ZHArticleItem.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), ZHArticleItem.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), ZHArticleItem.TitleContent);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Shows an action sheet for a top-level comment. The owner gets only Delete and anyone
        /// else gets only Report. On Android the sheet has a title and no cancel button; on other
        /// platforms it has a cancel button and no title. The choice is matched by comparing the
        /// returned text to the localized labels, so a cancel or dismiss matches neither branch.
        /// </summary>
        async Task OpenOptionsCommentDialogAsync(ZHCommentItem zhArticleCommentItem)
        {
            if (zhArticleCommentItem == null)
                return;

            try
            {
                string option;
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (zhArticleCommentItem.IsOwner)
                    {
                        option = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        option = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);
                    }
                }
                else
                {
                    if (zhArticleCommentItem.IsOwner)
                    {
                        option = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                    }
                    else
                    {
                        option = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
                    }
                }

                if (option == TextResources.is_feed_delete)
                {
                    // Deletion is not immediate: a confirmation popup is shown on the main thread,
                    // and RemoveCommentAsync only runs from its accept action.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // This handler is passed as the dialog's action, so deletion runs when the
                        // user accepts the dialog.
                        EventHandler deleteCommentHandler = (sender, e) =>
                        {
                            RemoveCommentAsync(zhArticleCommentItem).ConfigureAwait(false);
                        };

                        await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no, deleteCommentHandler, null, TypePopupEnum.WARNING);
                    });
                }

                if (option == TextResources.is_feed_report)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigateToCommentReportPageAsync(zhArticleCommentItem);
                    });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers only ever get a Delete option here, with no IsOwner check. Unlike comments,
        /// choosing it deletes right away without a confirmation popup. The platform split for
        /// title and cancel button matches OpenOptionsCommentDialogAsync.
        /// </summary>
        async Task OpenOptionsAnswerDialogAsync(ZHAnswerItem answerItem)
        {
            if (answerItem == null)
                return;

            try
            {
                string option;
                if (Device.RuntimePlatform == Device.Android)
                {
                    option = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                }
                else
                {
                    option = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                }

                if (option == TextResources.is_feed_delete)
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
        /// Opens the article's gallery images, starting at the given URL. Only gallery items marked
        /// as images are collected; videos are skipped.
        /// </summary>
        public async Task OpenImageAsync(string imageUrl)
        {
            if (mediaIsOpening)
                return;

            try
            {
                var images = new List<string>();
                foreach (var image in ZHArticleItem.GalleryMediaItems)
                {
                    if (image.IsImage) images.Add(image.ImageUrl);
                }

                // The flag is set only after the early guard, so the finally below always pairs
                // with this assignment.
                mediaIsOpening = true;
                var imageViewerService = DependencyService.Get<Comun.Services.IImageViewerService>();
                // A platform image viewer, when one is registered, receives the image list
                // together with the service's request headers. The carousel page is the fallback
                // when none is available.
                if (imageViewerService != null)
                {
                    imageViewerService.View(images, imageUrl, zhService.GetHeaders());
                    // Returning here still runs the finally, so the half-second delay applies on
                    // this path too.
                    return;
                }

                var carouselImagesPage = new CarouselImagesPage
                {
                    BindingContext = new CarouselImagesViewModel(images, imageUrl)
                };

                await RootPage.Instance().ShowModalAsync(carouselImagesPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Keeps mediaIsOpening set for half a second after the viewer is shown or after a
                // failure. Repeated taps during that time are ignored.
                await Task.Delay(500);
                mediaIsOpening = false;
            }
        }

        /// <summary>
        /// Opens the video in a modal page. Its view model gets the analytics path from GetTrackUrl
        /// along with the video URL, and it shares the same mediaIsOpening guard and delay as
        /// images.
        /// </summary>
        async Task OpenVideoAsync(string videoUrl)
        {
            if (mediaIsOpening)
                return;

            try
            {
                mediaIsOpening = true;
                var url = GetTrackUrl();
                var videoPage = new VideoPage
                {
                    BindingContext = new VideoViewModel(url)
                    {
                        VideoParameter = videoUrl
                    }
                };

                await RootPage.Instance().ShowModalAsync(videoPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                await Task.Delay(500);
                mediaIsOpening = false;
            }
        }

        /// <summary>
        /// Builds the analytics path for this article from three cases: trends articles, articles
        /// in a stay section, and all others. In each case a set FriendlyUrl is used as the base;
        /// otherwise a default route is passed to the friendly-URL facade. If the facade hands that
        /// route back unchanged, the article id in it is replaced by the title.
        /// </summary>
        string GetTrackUrl()
        {
            // The trends case applies when the article's categories include the trendsSectionId
            // from the ZH configuration.
            if (ZHArticleItem.CategoriesId != null && ZHArticleItem.CategoriesId.Contains(((Dictionary<string, object>) ConfigurationFacade.Configuration.ZH)["trendsSectionId"].ToString()))
            {
                if (string.IsNullOrEmpty(FriendlyUrl))
                {
                    // For example, for id 42 this is /zhtaqc/trends/detail/42. If the facade
                    // returns it unchanged, it becomes /zhtaqc/trends/detail/ followed by the
                    // title.
                    var url = $"/zhtaqc/trends/detail/{ZHArticleItem?.IdArticle}";
                    var routes = new List<string> { "/zhtaqc/trends" };
                    var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, ZHArticleItem?.TitleContent);
                    if (friendlyUrl.Equals(url) && !string.IsNullOrEmpty(ZHArticleItem?.IdArticle))
                    {
                        friendlyUrl = friendlyUrl.Replace(ZHArticleItem?.IdArticle, ZHArticleItem?.TitleContent);
                    }
                    // If the facade's result lacks the trends segment, it is put in front of the
                    // title instead.
                    if (!friendlyUrl.Contains("trends"))
                    {
                        friendlyUrl = friendlyUrl.Replace(ZHArticleItem?.TitleContent, $"trends/{ZHArticleItem?.TitleContent}");
                    }
                    return friendlyUrl;
                }
                else
                {
                    // The appended segment is written back into FriendlyUrl, so later calls reuse
                    // it. For example, /zh becomes /zh/trends on the first call, and every call
                    // returns /zh/trends/ followed by the title.
                    if (!FriendlyUrl.Contains("trends"))
                    {
                        FriendlyUrl = $"{FriendlyUrl}/{"trends"}";
                    }
                    return $"{FriendlyUrl}/{ZHArticleItem?.TitleContent}";
                }
            }
            else
            {
                ZHSubcategoriesSectionItem stay = null;

                if (ZHArticleItem.CategoriesId != null)
                {
                    // Picks the first stay section whose CategoryId appears among the article's
                    // categories. When the sections are not loaded yet or nothing matches, the
                    // plain article path is used.
                    stay = ZHStaySectionItems?.ToList().Find(x => ZHArticleItem.CategoriesId.Contains(x.CategoryId));
                }

                if (stay != null)
                {
                    // The section's default name with diacritics removed becomes the path segment,
                    // for example Málaga becomes Malaga.
                    var stayClean = TextUtils.RemoveDiacritics(stay.NameDefault);
                    if (string.IsNullOrEmpty(FriendlyUrl))
                    {
                        var url = $"/zhtaqc/stays/{stayClean}/{ZHArticleItem?.IdArticle}";
                        var routes = new List<string> { "/zhtaqc/stays" };
                        var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, ZHArticleItem?.TitleContent);
                        if (friendlyUrl.Equals(url) && !string.IsNullOrEmpty(ZHArticleItem?.IdArticle))
                        {
                            friendlyUrl = friendlyUrl.Replace(ZHArticleItem?.IdArticle, ZHArticleItem?.TitleContent);
                        }
                        else if (friendlyUrl.Contains("stays") && !friendlyUrl.Contains(stayClean))
                        {
                            friendlyUrl = friendlyUrl.Replace("stays", $"stays/{stayClean}");
                        }
                        return friendlyUrl;
                    }
                    else
                    {
                        // As in the trends case, the stays segment is appended to FriendlyUrl once
                        // and kept. The result is then FriendlyUrl, the section name and the
                        // title.
                        if (!FriendlyUrl.Contains("stays"))
                        {
                            FriendlyUrl = $"{FriendlyUrl}/{"stays"}";
                        }
                        return $"{FriendlyUrl}/{stayClean}/{ZHArticleItem?.TitleContent}";
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(FriendlyUrl))
                    {
                        var url = $"/zhtaqc/article/{ZHArticleItem?.IdArticle}";
                        var routes = new List<string> { "/zhtaqc" };
                        var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, ZHArticleItem?.TitleContent);
                        if (friendlyUrl.Equals(url) && !string.IsNullOrEmpty(ZHArticleItem?.IdArticle))
                        {
                            friendlyUrl = friendlyUrl.Replace(ZHArticleItem?.IdArticle, ZHArticleItem?.TitleContent);
                        }
                        return friendlyUrl;
                    }
                    else
                    {
                        return $"{FriendlyUrl}/{ZHArticleItem?.TitleContent}";
                    }
                }
            }
        }

        /// <summary>
        /// Reuses one report page for the lifetime of this view model. On later reports only the
        /// comment id is updated; the page title stays as it was set the first time.
        /// </summary>
        async Task NavigateToCommentReportPageAsync(ZHCommentItem commentItem)
        {
            try
            {
                if (zhReportCommentPage == null)
                {
                    zhReportCommentPage = new ZHReportCommentPage
                    {
                        BindingContext = new ZHReportCommentViewModel()
                        {
                            Title = this.Title,
                            IdComment = commentItem.IdComment
                        }
                    };
                }
                else
                {
                    zhReportCommentPage.BindingContext.IdComment = commentItem.IdComment;
                }

                await PushAsync(zhReportCommentPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion

        #region COMMAND HANDLERS

        /// <summary>
        /// Command handlers start the async work without awaiting it. The methods they call log the
        /// exceptions they catch.
        /// </summary>
        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Sends only a message here. Posting the answer happens later through SendAnswerAsync,
        /// with the text entered after the keyboard opens.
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

        private void OptionsCommentCommandHandler(ZHCommentItem zhArticleCommentItem)
        {
            OpenOptionsCommentDialogAsync(zhArticleCommentItem).ConfigureAwait(false);
        }

        private void OptionsAnswerCommandHandler(ZHAnswerItem zhArticleAnswerItem)
        {
            OpenOptionsAnswerDialogAsync(zhArticleAnswerItem).ConfigureAwait(false);
        }

        private void TextOverflowClickCommandHandler(ZHAnswerItem zhArticleAnswerItem)
        {
            ExpandOrContractAnswer(zhArticleAnswerItem);
        }

        /// <summary>
        /// Dispatches gallery taps by media type. Items that are neither an image nor a video are
        /// ignored.
        /// </summary>
        private void MediaTappedCommandHandler(ZHMediaItem zhMediaItem)
        {
            if (zhMediaItem == null)
                return;

            if (zhMediaItem.IsImage)
            {
                OpenImageAsync(zhMediaItem.Url).ConfigureAwait(false);
            }
            else if (zhMediaItem.IsVideo)
            {
                OpenVideoAsync(zhMediaItem.Url).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Only a main video is opened; tapping a main image does nothing.
        /// </summary>
        private void MainMediaTappedCommandHandler()
        {
            if (ZHArticleItem?.MainMediaItem?.IsVideo == true)
            {
                OpenVideoAsync(ZHArticleItem?.MainMediaItem?.Url).ConfigureAwait(false);
            }
        }

        private void LikeArticleCommandHandler()
        {
            LikeArticleAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
