/*
 * View model for an article detail page. It loads the article through IZHService, then loads its
 * comments in pages, and each comment's answers in pages of their own. It also handles sending and
 * removing comments and answers, likes, opening images and videos, and sending analytics events.
 * The public constructors build the article and comment requests, and InitializePageAsync must run
 * before any list is filled. GetTrackUrl reads ZHArticleItem and ZHStaySectionItems, so analytics
 * calls made before the article loads have no article to read. Sending a comment and sending an
 * answer share the CommentText input and the isSubmitting guard, and image and video opening share
 * the mediaIsOpening guard.
 */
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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZHArticleDetailViewModel : Comun.ViewModels.BaseViewModel
    {

        #region Constantes

        /// <summary>
        /// Message name passed to MessagingCenter by SendAnswerCommentCommandHandler, with the
        /// comment id as the sender; whoever subscribes to it opens the keyboard for an answer.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT_ZH";
        /// <summary>
        /// When set, GetTrackUrl builds the tracking URL from this value instead of looking up
        /// routes. GetTrackUrl may also append "/trends" or "/stays" to it, so the value changes
        /// after the first call.
        /// </summary>
        public string FriendlyUrl { get; set; }

        #endregion

        #region Atributos

        private readonly IZHService zhService = DependencyService.Get<IZHService>();
        /// <summary>
        /// Built by each public constructor from the article id, and reused on every reload of the
        /// article.
        /// </summary>
        private readonly ZHArticleRequest zhArticleRequest;
        /// <summary>
        /// Paged request for top-level comments. LoadCommentsAsync resets it to the first page, and
        /// LoadMoreCommentsAsync advances it.
        /// </summary>
        private readonly ArticleCommentRequest commentsRequest;
        /// <summary>
        /// Created on the first report and kept afterwards. Later reports reuse the same page and
        /// only change its comment id.
        /// </summary>
        private ZHReportCommentPage zhReportCommentPage;
        /// <summary>
        /// Passed to every comment and answer item built here, both from loaded data and from newly
        /// sent text.
        /// </summary>
        private readonly GecoUser currentUser;
        /// <summary>
        /// True while a comment or an answer is being sent. Further calls to SendCommentAsync or
        /// SendAnswerAsync return null until it clears.
        /// </summary>
        private bool isSubmitting;
        /// <summary>
        /// True from the start of an image or video open until 500 ms after that open returns. Taps
        /// in that window are ignored.
        /// </summary>
        private bool mediaIsOpening;
        private bool isResfreshing;
        private string userImage;
        private string commentText;
        private ZHArticleItem zhArticleItem;
        private CommentsObservableCollection _comments;
        private ObservableCollection<ZHArticleSectionItem> sections;
        /// <summary>
        /// Stay subcategories filled by LoadZHStaysSectionsAsync. GetTrackUrl matches them against
        /// the article's categories to build the stays route.
        /// </summary>
        private IEnumerable<ZHSubcategoriesSectionItem> zhStaySectionItems;

        #endregion

        #region Propiedades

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

        public ZHArticleItem ZHArticleItem
        {
            get => zhArticleItem;
            set => SetProperty(ref zhArticleItem, value);
        }

        public CommentsObservableCollection Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        public ObservableCollection<ZHArticleSectionItem> Sections
        {
            get => sections;
            set => SetProperty(ref sections, value);
        }
        public IEnumerable<ZHSubcategoriesSectionItem> ZHStaySectionItems
        {
            get => zhStaySectionItems;
            set => SetProperty(ref zhStaySectionItems, value);
        }

        #endregion

        #region Comandos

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

        #region Constructor

        /// <summary>
        /// Wires every command, starts with an empty comment collection, and reads the signed-in
        /// user. The profile image URL comes from the stored login data; if that data is missing,
        /// null is passed to GetUrlImageProfile.
        /// </summary>
        private ZHArticleDetailViewModel() : base()
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand = new Command<ZHCommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand = new Command<ZHAnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand = new Command<ZHAnswerItem>(TextOverflowClickCommandHandler);
            MediaTappedCommand = new Command<ZHMediaItemSectionSelection>(MediaTappedCommandHandler);
            LikeArticleCommand = new Command(LikeArticleCommandHandler);
            MainMediaTappedCommand = new Command(MainMediaTappedCommandHandler);

            Comments = new CommentsObservableCollection();
            this.currentUser = Facades.Get<IInetGecoUserService>().OwnUser;
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>(
                PreferencesServiceFacade.Enviroment,
                PreferencesKeys.LOGIN_DATA)?.UrlFoto);

        }

        /// <summary>
        /// With only an id, ZHArticleItem stays null until LoadZHArticleAsync creates it from the
        /// fetched content.
        /// </summary>
        public ZHArticleDetailViewModel(string zhArticleItem): this()
        {
            this.zhArticleRequest = new ZHArticleRequest(zhArticleItem);
            commentsRequest = new ArticleCommentRequest(zhArticleItem);
        }

        /// <summary>
        /// With a full item, the page can show it at once. LoadZHArticleAsync later reloads this
        /// same instance in place rather than replacing it.
        /// </summary>
        public ZHArticleDetailViewModel(ZHArticleItem zhArticleItem): this()
        {
            this.zhArticleRequest = new ZHArticleRequest(zhArticleItem.IdArticle);
            commentsRequest = new ArticleCommentRequest(zhArticleItem.IdArticle);
            this.ZHArticleItem = zhArticleItem;
        }
        #endregion

        #region Métodos públicos

        /// <summary>
        /// Returns the new row, or null in any of these cases: the text is empty or whitespace,
        /// another send is in progress, the service returns null, or the call throws. The trimmed
        /// text is sent. On success the row is appended, the input is cleared, the article's
        /// comment count goes up by one, and an analytics event is sent.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            if (!string.IsNullOrWhiteSpace(CommentText) && !isSubmitting)
            {
                try
                {
                    // The flag is set before the await, so a second tap during the request fails
                    // the guard above.
                    this.isSubmitting = true;
                    var articleComment = await zhService.SendCommentAsync(
                        new ArticleAddCommentRequest(ZHArticleItem.IdArticle, CommentText.Trim()));
                    if (articleComment != null)
                    {
                        var zhCommentItem = new ZHCommentItem(articleComment, currentUser);
                        Comments.Add(zhCommentItem);
                        CommentText = string.Empty;
                        ZHArticleItem.CountComments++;
                        GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                        return zhCommentItem;
                    }
                }
                catch (Exception ex)
                {
                    this.log.WriteLine(ex);
                }
                finally
                {
                    // Runs on success, on a null response and on an exception, so the guard is
                    // always released.
                    this.isSubmitting = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Same gate and result rules as SendCommentAsync, plus a non-empty parent comment id. The
        /// text is sent as an answer to that comment.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (!string.IsNullOrWhiteSpace(CommentText) && !isSubmitting && !string.IsNullOrEmpty(commentId))
            {
                try
                {
                    this.isSubmitting = true;
                    var articleAnswer = await zhService.SendAnswerToCommentAsync(
                        new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
                    if (articleAnswer != null)
                    {
                        CommentText = string.Empty;
                        var zHAnswerItem = new ZHAnswerItem(articleAnswer, currentUser);
                        Comments.Add(zHAnswerItem, true);
                        // The parent is looked up through the collection after the answer has been
                        // added. If no ZHCommentItem is found, the answer stays in the list but no
                        // answer count changes.
                        var parentComment = this.Comments.GetParentComment(zHAnswerItem) as ZHCommentItem;
                        if (parentComment != null)
                        {
                            parentComment.AnswerCount++;
                        }
                        GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                        return zHAnswerItem;
                    }
                }
                catch (Exception ex)
                {
                    this.log.WriteLine(ex);
                }
                finally
                {
                    this.isSubmitting = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the stay category id from the ZH configuration and fetches its subcategories. If
        /// the response or its list is null, the ObservableCollection constructor receives null and
        /// throws; the catch logs it and ZHStaySectionItems keeps its previous value.
        /// </summary>
        private async Task LoadZHStaysSectionsAsync()
        {
            try
            {
                var ZHStaysSectionId = (string)ConfigurationFacade.Configuration.ZH["stayCategoryId"];
                var subCategories = await zhService.GetSubcategoriesAsync(new ZHSubcategoriesRequest(ZHStaysSectionId));
                this.ZHStaySectionItems =  new ObservableCollection<ZHSubcategoriesSectionItem>(subCategories?.SubCategories?.Select(c => new ZHSubcategoriesSectionItem(c)));
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// The article load is awaited first, so ZHArticleItem exists before comments are
        /// requested. Comment loading is started but not awaited, so this method returns before the
        /// comments arrive.
        /// </summary>
        public async Task InitializePageAsync()
        {
            await this.LoadZHArticleAsync();
            this.LoadCommentsAsync().ConfigureAwait(false);
        }

        #endregion


        #region Métodos privados

        /// <summary>
        /// An existing item is reloaded in place so views bound to it keep the same object, and
        /// Sections is pointed at its refreshed sections. Without an existing item, a new one is
        /// built from the content.
        /// </summary>
        private async Task LoadZHArticleAsync()
        {
            try
            {
                var zhArticleContent = await zhService.GetArticleAsync(zhArticleRequest);
                if (ZHArticleItem != null)
                {
                    ZHArticleItem.Reload(zhArticleContent);
                    Sections = ZHArticleItem.Sections;
                    return;
                }

                ZHArticleItem = new ZHArticleItem(zhArticleContent);
                Sections = ZHArticleItem.Sections;
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
            finally {
                // Runs whether the fetch succeeded or failed. The page view is sent only after
                // stays loading finishes, because GetTrackUrl needs ZHStaySectionItems for stay
                // articles. None of this is awaited, so LoadZHArticleAsync returns before the page
                // view is sent.
                LoadZHStaysSectionsAsync().ContinueWith(t => {
                    GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), ZHArticleItem?.TitleContent));
                });
            }
        }

        /// <summary>
        /// Full reload: empties the list, rewinds paging, and fetches the first page. Each entry is
        /// wrapped as a ZHCommentItem for the current user.
        /// </summary>
        private async Task LoadCommentsAsync()
        {
            try
            {
                this.Comments?.Clear();
                this.commentsRequest.Reset();
                var responseComments = await zhService.GetCommentsAsync(this.commentsRequest);
                if(responseComments != null)
                {
                    Comments.AddRange(responseComments.Select(c => new ZHCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                }
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// IsRefreshing drops once the article has loaded. Comments may still be arriving at that
        /// point, since InitializePageAsync does not wait for them.
        /// </summary>
        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await this.InitializePageAsync();
            IsRefreshing = false;
        }

        /// <summary>
        /// Fetches the next page only while fewer parent comments are loaded than the article's
        /// CountComments. For example, 20 loaded out of 35 advances the page and fetches, while 35
        /// out of 35 does nothing. The page is advanced before the request is made.
        /// </summary>
        private async Task LoadMoreCommentsAsync()
        {
            try
            {
                if (ZHArticleItem != null && Comments != null && Comments.ParentCommentsCount < ZHArticleItem.CountComments)
                {
                    commentsRequest.IncrementPage();
                    var responseComments = await zhService.GetCommentsAsync(this.commentsRequest);
                    if (responseComments != null)
                    {
                        Comments.AddRange(responseComments.Select(c => new ZHCommentItem(c, currentUser)).ToList<IParentCommentRow>());
                    }
                }
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// Answers are paged per comment through that comment's own AnswerRequest. The page
        /// advances only after a non-null response, so an empty response leaves it on the same page
        /// for the next tap. Unknown ids and comments without a request are ignored.
        /// </summary>
        private async Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var comment = Comments.GetParentComment(commentId) as ZHCommentItem;
                if(comment == null || comment.AnswerRequest == null){
                    return;
                }
                var answers = await zhService.GetAnswersAsync(comment.AnswerRequest);
                if (answers != null)
                {
                    Comments.AddRange(answers.Select(a => new ZHAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
                    comment.AnswerRequest.IncrementPage();
                }
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// The row is removed and the comment count lowered only when the service reports success;
        /// a false result leaves the list unchanged.
        /// </summary>
        private async Task RemoveCommentAsync(ZHCommentItem commentItem)
        {
            try
            {
                if (await zhService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment)))
                {
                    Comments.Remove(commentItem);
                    ZHArticleItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                }
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// Toggles whether the answer is shown expanded, then hands the same item to ReplaceAnswer
        /// as both the old and the new value. A null answer is ignored.
        /// </summary>
        private void ExpandOrContractAnswer(ZHAnswerItem zhAnswerItem)
        {
            if (zhAnswerItem == null)
            {
                return;
            }
            zhAnswerItem.IsExpanded = !zhAnswerItem.IsExpanded;
            Comments.ReplaceAnswer(zhAnswerItem, zhAnswerItem);
        }

        /// <summary>
        /// The local removal happens only when the service returns true. The parent is looked up
        /// after the answer has been removed, and its answer count is lowered only if a
        /// ZHCommentItem comes back.
        /// </summary>
        private async Task RemoveAnswerAsync(ZHAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }
            try
            {
                if (await zhService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer)))
                {
                    Comments.Remove(answerItem);
                    var parentComment = Comments.GetParentComment(answerItem) as ZHCommentItem;
                    if(parentComment != null)
                    {
                        parentComment.AnswerCount--;
                    }
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), ZHArticleItem.TitleContent);
                }
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// Updates the screen before the request. For example, with ILike false and CountLikes 10,
        /// the state becomes true and 11; a second tap turns it back to false and 10. Both
        /// directions send the same ZHLikeRequest. The analytics event is chosen by the new ILike
        /// value.
        /// </summary>
        private async Task LikeArticleAsync()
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
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        /// <summary>
        /// Offers one option: delete for the user's own comment, report for anyone else's. On
        /// Android the sheet has a title and no cancel button; on other platforms it has a cancel
        /// button and no title. The choice is recognized by comparing the returned text with the
        /// localized strings.
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(ZHCommentItem zhArticleCommentItem)
        {
            if (zhArticleCommentItem == null)
            {
                return;
            }

            try
            {
                string result;
                if (Device.RuntimePlatform == Device.Android)
                {
                    result = await AlertUtils.DisplayActionSheet(
                        TextResources.is_feed_select_option,
                        null,
                        null,
                        zhArticleCommentItem.IsOwner ? TextResources.is_feed_delete : TextResources.is_feed_report);
                }
                else
                {
                    result = await AlertUtils.DisplayActionSheet(
                        null,
                        TextResources.cancel,
                        null,
                        zhArticleCommentItem.IsOwner ? TextResources.is_feed_delete : TextResources.is_feed_report);
                }
                if (result == TextResources.is_feed_delete)
                {
                    // Deleting asks for confirmation first. The removal handler goes to ShowDialog
                    // as its first handler, with null as its second.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        EventHandler eventHandlerCancel = async (sender, e) => await RemoveCommentAsync(zhArticleCommentItem).ConfigureAwait(false);
                        await PopupUtils.ShowDialog(this.Navigation, TextResources.delete,
                            TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no, eventHandlerCancel, null);
                    });
                }
                // Reporting opens the cached report page for this comment on the main thread.
                if (result == TextResources.is_feed_report)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.NavigateToCommentReportPageAsync(zhArticleCommentItem).ConfigureAwait(false);
                    });
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Answers only ever offer delete here, whether or not the user owns them. Unlike comments,
        /// the delete is carried out straight away, without a confirmation dialog.
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(ZHAnswerItem answerItem)
        {
            if (answerItem == null)
            {
                return;
            }

            try
            {
                string result;
                if (Device.RuntimePlatform == Device.Android)
                {
                    result = await AlertUtils.DisplayActionSheet(
                        TextResources.is_feed_select_option,
                        null,
                        null,
                        TextResources.is_feed_delete);
                }
                else
                {
                    result = await AlertUtils.DisplayActionSheet(
                        null,
                        TextResources.cancel,
                        null,
                        TextResources.is_feed_delete);
                }
                if (result == TextResources.is_feed_delete)
                {
                    await this.RemoveAnswerAsync(answerItem);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Collects the URLs of the gallery's image items, in order, and opens the viewer at the
        /// tapped image. A registered IImageViewerService gets the URLs along with the service
        /// headers; otherwise a modal carousel page is shown. The guard is set only after the list
        /// has been built.
        /// </summary>
        public async Task OpenImageAsync(string imageUrl, IList<ZHMediaItem> galleryMediaItems)
        {
            if (this.mediaIsOpening)
            {
                return;
            }
            try
            {
                var galleryUrls = new List<string>();
                foreach (var item in galleryMediaItems)
                {
                    if (item.IsImage)
                    {
                        galleryUrls.Add(item.ImageUrl);
                    }
                }
                this.mediaIsOpening = true;
                var imageViewer = DependencyService.Get<IImageViewerService>();
                if (imageViewer != null)
                {
                    imageViewer.View(galleryUrls, imageUrl, this.zhService.GetHeaders());
                }
                else
                {
                    await RootPage.Instance(null).ShowModalAsync(
                        new CarouselImagesPage() {
                            BindingContext = new CarouselImagesViewModel(galleryUrls, imageUrl)
                        });
                }
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
            finally
            {
                // Keeps the guard set for 500 ms after the viewer returns, so rapid repeated taps
                // do not open it twice. A failed open waits the same 500 ms.
                await Task.Delay(500);
                this.mediaIsOpening = false;
            }
        }

        /// <summary>
        /// Shows a modal video page that receives the tracking URL and the video URL. It uses the
        /// same guard and delay as OpenImageAsync.
        /// </summary>
        private async Task OpenVideoAsync(string videoUrl)
        {
            if (this.mediaIsOpening)
            {
                return;
            }
            try
            {
                this.mediaIsOpening = true;
                var trackUrl = this.GetTrackUrl();
                var videoPage = new VideoPage()
                {
                    BindingContext = new VideoViewModel(trackUrl)
                    {
                        VideoParameter = videoUrl
                    }
                };
                await RootPage.Instance(null).ShowModalAsync(videoPage);
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
            finally
            {
                await Task.Delay(500);
                this.mediaIsOpening = false;
            }
        }

        /// <summary>
        /// Picks one of three routes, in this order: trends articles, stay articles whose category
        /// matches a loaded stay subcategory, and all other articles. Each route uses FriendlyUrl
        /// when it is set; otherwise it asks FriendlyUrlsGoogleAnalyticsFacade for a route and then
        /// patches the result. With no FriendlyUrl, id "a1" and title "T", a lookup that returns
        /// the path unchanged gives "/zhtaqc/trends/detail/a1", which becomes
        /// "/zhtaqc/trends/detail/T".
        /// </summary>
        private string GetTrackUrl()
        {
            if (ZHArticleItem.CategoriesId != null
                && ZHArticleItem.CategoriesId.Contains(ConfigurationFacade.Configuration.ZH["trendsSectionId"].ToString()))
            {
                if (string.IsNullOrEmpty(this.FriendlyUrl))
                {
                    var path = "/zhtaqc/trends/detail" + "/" + this.ZHArticleItem?.IdArticle;

                    var searchRoutes = new List<string> { "/zhtaqc/trends" };

                    var url = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(path, searchRoutes, this.ZHArticleItem?.TitleContent);

                    // The id is swapped for the title only when the lookup returned the built path
                    // unchanged. string.Replace changes every occurrence of the id in the URL.
                    if (url.Equals(path) && !string.IsNullOrEmpty(ZHArticleItem?.IdArticle))
                    {
                        url = url.Replace(ZHArticleItem?.IdArticle, ZHArticleItem?.TitleContent);
                    }

                    // A looked-up URL that lacks "trends" has "trends/" put in front of the title.
                    // For example, "/x/T" becomes "/x/trends/T".
                    if (!url.Contains("trends"))
                    {
                        url = url.Replace(ZHArticleItem?.TitleContent, "trends/" + ZHArticleItem?.TitleContent);
                    }
                    return url;

                }
                else
                {
                    // FriendlyUrl itself is changed here. For example, "/home" becomes
                    // "/home/trends" and the result is "/home/trends/T"; later calls already find
                    // "trends" and do not append it again.
                    if (!FriendlyUrl.Contains("trends"))
                    {
                        FriendlyUrl = FriendlyUrl + "/" + "trends";
                    }
                    return this.FriendlyUrl + "/" + this.ZHArticleItem?.TitleContent;
                }
            }


            //Stay
            ZHSubcategoriesSectionItem zhSubcategoriesSectionItem = null;

            // Takes the first loaded stay subcategory whose CategoryId is among the article's
            // categories. It stays null if the stay subcategories have not loaded, in which case
            // the general route below is used.
            if (ZHArticleItem.CategoriesId != null)
            {
                zhSubcategoriesSectionItem = this.ZHStaySectionItems?.ToList()?.Find(x => ZHArticleItem.CategoriesId.Contains(x.CategoryId));
            }

            if (zhSubcategoriesSectionItem != null)
            {
                // Diacritics are removed from the default name before it is put into the URL
                // segments.
                var nameCategory = TextUtils.RemoveDiacritics(zhSubcategoriesSectionItem.NameDefault);

                if (string.IsNullOrEmpty(this.FriendlyUrl))
                {
                    var path = "/zhtaqc/stays" + "/" + nameCategory + "/" + this.ZHArticleItem?.IdArticle;

                    var searchRoutes = new List<string> { "/zhtaqc/stays" };

                    var url = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(path, searchRoutes, this.ZHArticleItem?.TitleContent);

                    if (url.Equals(path) && !string.IsNullOrEmpty(ZHArticleItem?.IdArticle))
                    {
                        url = url.Replace(ZHArticleItem?.IdArticle, ZHArticleItem?.TitleContent);
                    }
                    else
                    {
                        // If the looked-up URL has "stays" but no category, the category is added
                        // after it. For example, "/zhtaqc/stays/T" becomes "/zhtaqc/stays/Cat/T".
                        // Every "stays" in the URL is replaced.
                        if (url.Contains("stays") && !url.Contains(nameCategory))
                        {
                            url = url.Replace("stays", "stays" + "/" + nameCategory);
                        }
                    }
                    return url;

                }
                else
                {
                    // Like the trends case, this permanently appends "/stays" to FriendlyUrl the
                    // first time it is missing.
                    if (!FriendlyUrl.Contains("stays"))
                    {
                        FriendlyUrl = FriendlyUrl + "/" + "stays";
                    }
                    return this.FriendlyUrl + "/" + nameCategory + "/" + this.ZHArticleItem?.TitleContent;
                }
            }



            // General route: it uses a broader "/zhtaqc" search route and applies the same
            // id-to-title swap, with no section word added.
            if (string.IsNullOrEmpty(this.FriendlyUrl))
            {
                var path = "/zhtaqc/article" + "/" + this.ZHArticleItem?.IdArticle;

                var searchRoutes = new List<string> { "/zhtaqc" };

                var url = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(path, searchRoutes, this.ZHArticleItem?.TitleContent);

                if (url.Equals(path) && !string.IsNullOrEmpty(ZHArticleItem?.IdArticle))
                {
                    url = url.Replace(ZHArticleItem?.IdArticle, ZHArticleItem?.TitleContent);
                }

                return url;

            }
            else
            {
                return this.FriendlyUrl + "/" + this.ZHArticleItem?.TitleContent;
            }
        }

        /// <summary>
        /// The report page and its view model are built once; the title is taken from this view
        /// model at that time. Later reports only change IdComment on the existing binding context
        /// before pushing the page again.
        /// </summary>
        private async Task NavigateToCommentReportPageAsync(ZHCommentItem commentItem)
        {
            try
            {
                if (zhReportCommentPage == null)
                {
                    zhReportCommentPage = new ZHReportCommentPage()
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
                
                await this.PushAsync(this.zhReportCommentPage);
            }
            catch (Exception e)
            {
                this.log.WriteLine(e);
            }
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Each handler starts its async work without waiting and returns at once. The discarded
        /// ConfigureAwait result has no effect on the call. Each started method logs its own
        /// exceptions.
        /// </summary>
        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Does not send anything. It broadcasts the comment id so a subscriber can open the
        /// keyboard; the send itself goes through SendAnswerAsync.
        /// </summary>
        private void SendAnswerCommentCommandHandler(string commentId)
        {
            MessagingCenter.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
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
        /// Images open in the gallery viewer and videos in the video page. A null selection, a
        /// selection with no item, or an item that is neither image nor video is ignored.
        /// </summary>
        private void MediaTappedCommandHandler(ZHMediaItemSectionSelection zhMediaItemSelected)
        {
            if (zhMediaItemSelected == null || zhMediaItemSelected.ImageMediaItemSelected == null)
            {
                return;
            }

            if (zhMediaItemSelected.ImageMediaItemSelected.IsImage)
            {
                OpenImageAsync(zhMediaItemSelected.ImageMediaItemSelected.Url, zhMediaItemSelected.GalleryMediaItems).ConfigureAwait(false);
                return;
            }

            if (zhMediaItemSelected.ImageMediaItemSelected.IsVideo)
            {
                OpenVideoAsync(zhMediaItemSelected.ImageMediaItemSelected.Url).ConfigureAwait(false);
                return;
            }
        }

        /// <summary>
        /// Only a video main media item responds to a tap; any other main media does nothing.
        /// </summary>
        private void MainMediaTappedCommandHandler()
        {
            if(ZHArticleItem?.MainMediaItem?.IsVideo == true)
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
