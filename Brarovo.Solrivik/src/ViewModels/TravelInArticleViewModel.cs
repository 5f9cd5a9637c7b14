/*
 * Backs an article screen: it loads one article and its paged comments from the travel service,
 * then lets the user post, answer, delete and expand comments, like the article and open its
 * images, logging analytics events along the way. The constructor builds both requests from one
 * article id, and InitializeAsync or RefreshCommand runs LoadTravelInArticleAsync, which refills
 * the shared Comments collection from page one. LoadMoreCommentsAsync and LoadMoreAnswersAsync
 * then append later pages. The send and remove methods edit Comments directly and keep
 * CountComments and each parent's AnswerCount in step with it. Most methods dereference
 * TravelInArticleItem, so it must be set first, either through the item constructor or by a
 * completed load.
 */
using System.Linq;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInArticleViewModel : Brarovo.Solrivik.Comun.ViewModels.BaseViewModel
    {
        /// <summary>
        /// Built once from the article id and reused by every load; whether the cache is bypassed
        /// is passed separately on each call.
        /// </summary>
        private readonly Brarovo.Solrivik.Service.Request.TravelInArticleRequest travelInArticleRequest;
        /// <summary>
        /// Paging state shared by two methods: LoadTravelInArticleAsync resets it to the first page
        /// and LoadMoreCommentsAsync advances it, so a full reload always starts over from page
        /// one.
        /// </summary>
        private readonly Brarovo.Solrivik.Service.Request.ArticleCommentRequest commentsRequest;
        /// <summary>
        /// Read once at construction and handed to every comment and answer item this class builds.
        /// </summary>
        private readonly Brarovo.Solrivik.Service.Model.GecoUser currentUser;
        /// <summary>
        /// One flag guards both SendCommentAsync and SendAnswerAsync, so while either kind of send
        /// is in flight, both kinds return null at once.
        /// </summary>
        private bool isSubmitting = false;
        /// <summary>
        /// Debounce for ImageTapped, set on the first tap and cleared by FinishLoad about one
        /// second after the viewer opens.
        /// </summary>
        private bool isAlreadyTapped;
        private bool isResfreshing = false;
        private string commentText;
        private Brarovo.Solrivik.Model.TravelInArticleItem travelInArticleItem = null;
        private Brarovo.Solrivik.Comun.Model.CommentsObservableCollection _comments = null;

        /// <summary>
        /// Message name for MessagingCenter; the comment id travels as the sender, and no payload
        /// is sent.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";
        /// <summary>
        /// When set, GetTrackUrl uses this as the prefix of the analytics path instead of building
        /// one from the article id.
        /// </summary>
        public string FriendlyUrl { get; set; }
        public bool IsRefreshing
        {
            get => this.isResfreshing;
            set => this.SetProperty(ref this.isResfreshing, value);
        }

        public string CommentText
        {
            get => this.commentText;
            set => this.SetProperty(ref this.commentText, value);
        }
        private string userImage;
        public string UserImage
        {
            get => this.userImage;
            set => this.SetProperty(ref this.userImage, value);
        }
        public Brarovo.Solrivik.Model.TravelInArticleItem TravelInArticleItem
        {
            get => this.travelInArticleItem;
            set => this.SetProperty(ref this.travelInArticleItem, value);
        }
        
        public Brarovo.Solrivik.Comun.Model.CommentsObservableCollection Comments
        {
            get => this._comments;
            set => this.SetProperty(ref this._comments, value);
        }
        public System.Windows.Input.ICommand RefreshCommand { get; }
        public System.Windows.Input.ICommand SendAnswerCommentCommand { get; }
        public System.Windows.Input.ICommand LoadMoreCommentsCommand { get; set; }
        public System.Windows.Input.ICommand OptionsCommentCommand { get; }
        public System.Windows.Input.ICommand OptionsAnswerCommand { get; }
        public System.Windows.Input.ICommand LoadMoreAnswersCommand { get; }
        public System.Windows.Input.ICommand TextOverflowClickCommand { get; }
        public System.Windows.Input.ICommand ImageTappedCommand { get; private set; }
        public System.Windows.Input.ICommand LikeCommand { get; }

        /// <summary>
        /// Resolved from DependencyService in the field initializer, so it is already set when the
        /// constructor body and every method run.
        /// </summary>
        private readonly Brarovo.Solrivik.Service.ITravelInService travelInService = Xamarin.Forms.DependencyService.Get<Brarovo.Solrivik.Service.ITravelInService>();

        /// <summary>
        /// Both requests come from the same id, so the article and its comments always refer to one
        /// article. Comments starts empty here, which lets most methods use it without a null
        /// check.
        /// </summary>
        public TravelInArticleViewModel(string travelInArticleId) : base(null)
        {
            this.travelInArticleRequest = new Brarovo.Solrivik.Service.Request.TravelInArticleRequest(travelInArticleId);
            this.commentsRequest = new Brarovo.Solrivik.Service.Request.ArticleCommentRequest(travelInArticleId);
            this.currentUser = Brarovo.Solrivik.Comun.Utils.Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().OwnUser;
            Comments = new Brarovo.Solrivik.Comun.Model.CommentsObservableCollection();
            this.RefreshCommand = new Xamarin.Forms.Command(this.RefreshCommandHandler);
            this.SendAnswerCommentCommand = new Xamarin.Forms.Command<string>(this.SendAnswerCommentCommandHandler);
            this.LoadMoreCommentsCommand = new Xamarin.Forms.Command(this.LoadMoreCommentsCommandHandler);
            this.LoadMoreAnswersCommand = new Xamarin.Forms.Command<string>(this.LoadMoreAnswersCommandHandler);
            this.OptionsCommentCommand = new Xamarin.Forms.Command<Brarovo.Solrivik.Model.TravelInCommentItem>(this.OptionsCommentCommandHandler);
            this.OptionsAnswerCommand = new Xamarin.Forms.Command<Brarovo.Solrivik.Model.TravelInAnswerItem>(this.OptionsAnswerCommandHandler);
            this.TextOverflowClickCommand = new Xamarin.Forms.Command<Brarovo.Solrivik.Model.TravelInAnswerItem>(this.TextOverflowClickCommandHandler);
            this.ImageTappedCommand = new Xamarin.Forms.Command<string>(this.ImageTappedHandler);
            this.LikeCommand = new Xamarin.Forms.Command(this.LikeHandler);
            // The profile photo comes from stored login data; when there is none, the
            // null-conditional passes null on to GetUrlImageProfile.
            string img = Brarovo.Solrivik.Comun.Services.PreferencesServiceFacade
                .GetKey<Brarovo.Solrivik.Service.Model.User>(Brarovo.Solrivik.Comun.Services.PreferencesServiceFacade.Enviroment,
                Brarovo.Solrivik.Comun.Utils.PreferencesKeys.LOGIN_DATA)?.UrlFoto;

            this.UserImage = Brarovo.Solrivik.Comun.Utils.RouterUtils.GetUrlImageProfile(img);
        }

        /// <summary>
        /// Runs the id constructor first and then stores the given item, so a later load calls
        /// Reload on this same instance instead of creating a new one.
        /// </summary>
        public TravelInArticleViewModel(Brarovo.Solrivik.Model.TravelInArticleItem travelInArticle) : this(travelInArticle.IdArticle) => this.TravelInArticleItem = travelInArticle;

        /// <summary>
        /// First load uses cached data (invalidateCache false); only RefreshAsync asks for a
        /// bypass.
        /// </summary>
        public System.Threading.Tasks.Task InitializeAsync() => this.LoadTravelInArticleAsync(false);

        /// <summary>
        /// Returns the new row, or null when the text is blank or whitespace, a send is already
        /// running, the service returns null, or the call throws. The text is trimmed before
        /// sending, and it is cleared only on success, so a failed send keeps what the user typed.
        /// </summary>
        public async System.Threading.Tasks.Task<Brarovo.Solrivik.Comun.Model.ICommentRow> SendCommentAsync()
        {
            if (string.IsNullOrWhiteSpace(this.CommentText) || this.isSubmitting)
            {
                return null;
            }

            try
            {
                this.isSubmitting = true;
                var responseComment = await this.travelInService.SendCommentAsync(new Brarovo.Solrivik.Service.Request.ArticleAddCommentRequest(this.TravelInArticleItem.IdArticle, this.CommentText.Trim()));
                if (responseComment != null)
                {
                    var commentRow = new Brarovo.Solrivik.Model.TravelInCommentItem(responseComment, this.currentUser);
                    this.Comments.Add(commentRow);
                    this.CommentText = string.Empty;
                    // Keeps the total in step with the list, because LoadMoreCommentsAsync
                    // compares this count with the parent comments already loaded.
                    this.TravelInArticleItem.CountComments++;
                    Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsEventArticleComment(this.GetTrackUrl(), this.TravelInArticleItem.TitleContent);

                    return commentRow;
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // The flag is cleared in finally so a thrown service call does not block later
                // sends. Early returns happen before the try, so they never reach here.
                this.isSubmitting = false;
            }

            return null;
        }

        /// <summary>
        /// Same guards as SendCommentAsync, plus a required comment id. The answer is added with a
        /// second argument of true, and its parent is looked up through the collection to raise
        /// that comment's AnswerCount. The article's CountComments is left unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task<Brarovo.Solrivik.Comun.Model.ICommentRow> SendAnswerAsync(string commentId)
        {
            if (string.IsNullOrWhiteSpace(this.CommentText) || this.isSubmitting || string.IsNullOrEmpty(commentId))
            {
                return null;
            }

            try
            {
                this.isSubmitting = true;
                var responseComment = await this.travelInService.SendAnswerToCommentAsync(new Brarovo.Solrivik.Service.Request.ArticleAddAnswerToCommentRequest(commentId, this.CommentText.Trim()));
                if (responseComment != null)
                {
                    this.CommentText = string.Empty;
                    var answerRow = new Brarovo.Solrivik.Model.TravelInAnswerItem(responseComment, this.currentUser);
                    this.Comments.Add(answerRow, true);
                    // If no parent is found, or it is not a TravelInCommentItem, the answer stays
                    // in the list but no count changes.
                    if (this.Comments.GetParentComment(answerRow) is Brarovo.Solrivik.Model.TravelInCommentItem commentItem)
                        commentItem.AnswerCount++;

                    Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsEventArticleComment(this.GetTrackUrl(), this.TravelInArticleItem.TitleContent);
                    return answerRow;
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                this.isSubmitting = false;
            }

            return null;
        }

        /// <summary>
        /// Fetches the article, updates or creates TravelInArticleItem, then clears Comments and
        /// loads the first comments page. Any exception in these steps is logged, not rethrown, and
        /// the page view is still reported in finally, with a null title if no article was set.
        /// </summary>
        private async System.Threading.Tasks.Task LoadTravelInArticleAsync(bool invalidateCache)
        {
            try
            {
                var travelInArticle = await this.travelInService.GetArticleAsync(this.travelInArticleRequest, invalidateCache);

                if (this.TravelInArticleItem != null)
                {
                    // Reuses the existing instance, for example one passed to the item
                    // constructor, instead of assigning a new object.
                    this.TravelInArticleItem.Reload(travelInArticle);
                }
                else
                {
                    this.TravelInArticleItem = new Brarovo.Solrivik.Model.TravelInArticleItem(travelInArticle);
                }

                // Runs only after the article fetch succeeds, so if that fetch throws, the
                // previously shown comments stay in place.
                this.Comments?.Clear();
                // Rewinds paging before the fetch, so a refresh after several load-more calls gets
                // the first page again and not the next one.
                this.commentsRequest.Reset();
                var comments = await this.travelInService.GetCommentsAsync(this.commentsRequest);
                if (comments != null)
                {
                    this.Comments.AddRange(comments.Select(c => new Brarovo.Solrivik.Model.TravelInCommentItem(c, this.currentUser)).ToList<Brarovo.Solrivik.Comun.Model.IParentCommentRow>());
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsPageView(new Brarovo.Solrivik.Comun.Services.PageTrack(this.GetTrackUrl(), this.TravelInArticleItem?.TitleContent));
            }
        }

        /// <summary>
        /// Wraps a cache-bypassing reload; because LoadTravelInArticleAsync logs errors from its
        /// main steps instead of throwing, the flag is normally cleared even after a failed fetch.
        /// </summary>
        private async System.Threading.Tasks.Task RefreshAsync()
        {
            this.IsRefreshing = true;

            await this.LoadTravelInArticleAsync(true);

            this.IsRefreshing = false;
        }

        /// <summary>
        /// Fetches only while fewer parent comments are loaded than the article's total. Example:
        /// 20 of 45 loaded gives a fetch of the next page, and 45 of 45 gives nothing.
        /// </summary>
        private async System.Threading.Tasks.Task LoadMoreCommentsAsync()
        {
            try
            {
                if (this.Comments != null && this.Comments.ParentCommentsCount < this.TravelInArticleItem.CountComments)
                {
                    // Advanced before the fetch, because LoadTravelInArticleAsync already fetched
                    // the page that Reset pointed to.
                    this.commentsRequest.IncrementPage();
                    var comments = await this.travelInService.GetCommentsAsync(this.commentsRequest);
                    if (comments != null)
                    {
                        this.Comments.AddRange(comments.Select(c => new Brarovo.Solrivik.Model.TravelInCommentItem(c, this.currentUser)).ToList<Brarovo.Solrivik.Comun.Model.IParentCommentRow>());
                    }
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Looks up the parent comment by id and uses the answers request stored on that comment
        /// item. The page is advanced only after a non-null result, so a null result leads to the
        /// same page being asked for again on the next call.
        /// </summary>
        private async System.Threading.Tasks.Task LoadMoreAnswersAsync(string commentId)
        {
            try
            {
                var travelInCommentItem = this.Comments.GetParentComment(commentId) as Brarovo.Solrivik.Model.TravelInCommentItem;
                if (travelInCommentItem == null || travelInCommentItem.AnswerRequest == null)
                {
                    return;
                }

                var answers = await this.travelInService.GetAnswersAsync(travelInCommentItem.AnswerRequest);
                if (answers != null)
                {
                    // The parent item is passed so the answers are placed under that comment and
                    // not at the end of the list.
                    this.Comments.AddRange(answers.Select(a => new Brarovo.Solrivik.Model.TravelInAnswerItem(a, this.currentUser)).ToList<Brarovo.Solrivik.Comun.Model.IChildCommentRow>(), travelInCommentItem, true);
                    travelInCommentItem.AnswerRequest.IncrementPage();
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Removes the row and lowers CountComments only when the service reports success; a false
        /// result or an exception leaves both as they were.
        /// </summary>
        private async System.Threading.Tasks.Task RemoveCommentAsync(Brarovo.Solrivik.Model.TravelInCommentItem commentItem)
        {
            try
            {
                var isOk = await this.travelInService.RemoveCommentAsync(new Brarovo.Solrivik.Service.Request.ArticleRemoveCommentRequest(commentItem.IdComment));
                if (isOk)
                {
                    this.Comments.Remove(commentItem);
                    this.TravelInArticleItem.CountComments--;
                    Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(this.GetTrackUrl(), this.TravelInArticleItem.TitleContent);
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Flips IsExpanded, then hands the same item to ReplaceAnswer as both the old and the new
        /// row, so the collection swaps in the row with its new state.
        /// </summary>
        private void ExpandOrContractAnswer(Brarovo.Solrivik.Model.TravelInAnswerItem travelInAnswerItem)
        {
            if (travelInAnswerItem == null)
            {
                return;
            }

            travelInAnswerItem.IsExpanded = !travelInAnswerItem.IsExpanded;
            this.Comments.ReplaceAnswer(travelInAnswerItem, travelInAnswerItem);
        }

        /// <summary>
        /// Removes the row only when the service reports success, then looks the answer's parent up
        /// through the collection to lower its AnswerCount.
        /// </summary>
        private async System.Threading.Tasks.Task RemoveAnswerAsync(Brarovo.Solrivik.Model.TravelInAnswerItem answerItem)
        {
            try
            {
                if (answerItem == null)
                {
                    return;
                }

                var isOk = await this.travelInService.RemoveAnswerAsync(new Brarovo.Solrivik.Service.Request.ArticleRemoveAnswerRequest(answerItem.IdAnswer));
                if (isOk)
                {
                    this.Comments.Remove(answerItem);
                    if (this.Comments.GetParentComment(answerItem) is Brarovo.Solrivik.Model.TravelInCommentItem commentItem)
                        commentItem.AnswerCount--;

                    Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(this.GetTrackUrl(), this.TravelInArticleItem.TitleContent);
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Android shows a titled action sheet with no cancel button, and other platforms show an
        /// untitled one with a cancel button. Owners are offered delete and other users are offered
        /// report. The chosen text is compared only against the delete text.
        /// </summary>
        private async System.Threading.Tasks.Task OpenOptionsCommentDialogAsync(Brarovo.Solrivik.Model.TravelInCommentItem travelInArticleCommentItem)
        {
            try
            {
                if (travelInArticleCommentItem == null)
                {
                    return;
                }

                var selectedOption = string.Empty;

                if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    if (travelInArticleCommentItem.IsOwner)
                        selectedOption = await Brarovo.Solrivik.Comun.Utils.AlertUtils.DisplayActionSheet(Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_select_option, null, null, new string[]
                            {
                                    Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_delete
                            });
                    else
                        selectedOption = await Brarovo.Solrivik.Comun.Utils.AlertUtils.DisplayActionSheet(Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_select_option, null, null, new string[]
                            {
                                Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_report
                            });
                }
                else
                {
                    if (travelInArticleCommentItem.IsOwner)
                        selectedOption = await Brarovo.Solrivik.Comun.Utils.AlertUtils.DisplayActionSheet(null, Brarovo.Solrivik.Comun.Localization.TextResources.cancel, null, new string[]
                           {
                                Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_delete
                           });
                    else
                        selectedOption = await Brarovo.Solrivik.Comun.Utils.AlertUtils.DisplayActionSheet(null, Brarovo.Solrivik.Comun.Localization.TextResources.cancel, null, new string[]
                            {
                                    Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_report
                            });
                }

                if (selectedOption == Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_delete)
                {
                    // The confirmation popup is shown on the main thread. Its confirm callback
                    // starts RemoveCommentAsync without awaiting it, so this method returns before
                    // any delete finishes.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => 
                    { 
                        await Brarovo.Solrivik.Utils.PopupUtils.ShowDialog(this.Navigation,
                        Brarovo.Solrivik.Comun.Localization.TextResources.delete,
                        Brarovo.Solrivik.Comun.Localization.TextResources.inet_articleComments_deleteInfo,
                        Brarovo.Solrivik.Comun.Localization.TextResources.confirm_yes, 
                        Brarovo.Solrivik.Comun.Localization.TextResources.confirm_no,
                        (sender, e) => this.RemoveCommentAsync(travelInArticleCommentItem).ConfigureAwait(false),
                        null, Brarovo.Solrivik.Comun.Utils.TypePopupEnum.WARNING);
                    });
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Offers delete for every answer, with no owner check here; a null item reaches the action
        /// sheet, and RemoveAnswerAsync then returns early for it.
        /// </summary>
        private async System.Threading.Tasks.Task OpenOptionsAnswerDialogAsync(Brarovo.Solrivik.Model.TravelInAnswerItem answerItem)
        {
            try
            {
                var selectedOption = string.Empty;

                if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    selectedOption = await Brarovo.Solrivik.Comun.Utils.AlertUtils.DisplayActionSheet(Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_select_option, null, null, new string[]
                    {
                        Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_delete
                    });
                }
                else
                {
                    selectedOption = await Brarovo.Solrivik.Comun.Utils.AlertUtils.DisplayActionSheet(null, Brarovo.Solrivik.Comun.Localization.TextResources.cancel, null, new string[]
                    {
                       Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_delete
                    });
                }

                if (selectedOption == Brarovo.Solrivik.Comun.Localization.TextResources.is_feed_delete)
                {
                    await this.RemoveAnswerAsync(answerItem);
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Without FriendlyUrl, builds "/travelin/article/{id}" and passes it to the facade with
        /// the "/travelin" route and the title. If the facade returns the path unchanged and the id
        /// is not empty, the id is replaced by the title. Example: id "42" and title "Lisbon" give
        /// "/travelin/article/Lisbon". With FriendlyUrl, the result is FriendlyUrl + "/" + title.
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(this.FriendlyUrl))
            {
                var url = "/travelin/article" + "/" + this.TravelInArticleItem?.IdArticle;
                var travelinRoutes = new System.Collections.Generic.List<string>()
                {
                    "/travelin"
                };

                var googleAnalyticsUrl = Brarovo.Solrivik.Services.FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, travelinRoutes, this.TravelInArticleItem?.TitleContent);

                if (googleAnalyticsUrl.Equals(url) && !string.IsNullOrEmpty(this.TravelInArticleItem?.IdArticle))
                {
                    googleAnalyticsUrl = googleAnalyticsUrl.Replace(this.TravelInArticleItem?.IdArticle, this.TravelInArticleItem?.TitleContent);
                }

                return googleAnalyticsUrl;
            }
            else
            {
                return this.FriendlyUrl + "/" + this.TravelInArticleItem?.TitleContent;
            }
        }

        /// <summary>
        /// Ignores taps while the flag is set. It uses an IImageViewerService if one is registered,
        /// otherwise it shows a modal carousel page, and in both cases FinishLoad clears the flag
        /// later. Both paths pass the whole image list along with the tapped image.
        /// </summary>
        public void ImageTapped(string image)
        {
            if (isAlreadyTapped == false)
            {
                isAlreadyTapped = true;

                var overlay = Xamarin.Forms.DependencyService.Get<Brarovo.Solrivik.Comun.Services.IImageViewerService>();

                if (overlay != null)
                {
                    overlay.View(this.TravelInArticleItem.Images.ToList(), image, this.travelInService.GetHeaders());
                    FinishLoad();
                }
                else
                {
                    Brarovo.Solrivik.Pages.CarouselImagesPage carouselImagesPage = new Brarovo.Solrivik.Pages.CarouselImagesPage()
                    {
                        BindingContext = new CarouselImagesViewModel(this.TravelInArticleItem.Images.ToList(), image)
                    };

                    // FinishLoad starts only after the modal task completes; the continuation's
                    // result is not awaited.
                    Brarovo.Solrivik.Pages.RootPage.Instance().ShowModalAsync(carouselImagesPage).ContinueWith(arg =>
                    {
                        return FinishLoad();
                    }).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Waits 1000 ms before clearing the flag, so a repeat tap within about a second of the
        /// viewer opening is ignored.
        /// </summary>
        private async System.Threading.Tasks.Task FinishLoad()
        {
            await System.Threading.Tasks.Task.Delay(1000);
            this.isAlreadyTapped = false;
        }

        /// <summary>
        /// Updates the UI before the service call: it flips IsLike, swaps the icon and moves the
        /// count by one. Example: 7 likes, not liked, becomes liked with 8. The analytics event
        /// sent afterwards (like or unlike) is chosen from the new state.
        /// </summary>
        private async System.Threading.Tasks.Task SendLikeAsync()
        {
            this.TravelInArticleItem.IsLike = !this.TravelInArticleItem.IsLike;
            this.TravelInArticleItem.LikeImage = this.TravelInArticleItem.IsLike ? "ic_like_red.png" : "ic_like.png";
            this.TravelInArticleItem.CountLikes = this.TravelInArticleItem.IsLike ? this.TravelInArticleItem.CountLikes + 1 : this.TravelInArticleItem.CountLikes - 1;

            await this.travelInService.SendLikeAsync(new Brarovo.Solrivik.Service.Request.ArticleLikeRequest(this.TravelInArticleItem.IdArticle));
            if (this.TravelInArticleItem.IsLike == true)
            {
                Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsEventArticleLike(this.GetTrackUrl(), this.TravelInArticleItem.TitleContent);
            }
            else
            {
                Brarovo.Solrivik.Comun.Services.GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(this.GetTrackUrl(), this.TravelInArticleItem.TitleContent);
            }
        }

        /// <summary>
        /// Command takes synchronous actions, so these handlers start the async work without
        /// awaiting it; each async method's own try/catch is what logs any failure.
        /// </summary>
        private void RefreshCommandHandler() => this.RefreshAsync().ConfigureAwait(false);
        /// <summary>
        /// Sends nothing to the server; it only posts the comment id so a subscriber can open the
        /// keyboard, and the answer itself is sent later through SendAnswerAsync.
        /// </summary>
        private void SendAnswerCommentCommandHandler(string commentId) => Xamarin.Forms.MessagingCenter.Instance.Send<string>(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        private void LoadMoreCommentsCommandHandler() => this.LoadMoreCommentsAsync().ConfigureAwait(false);
        private void LoadMoreAnswersCommandHandler(string commentId) => this.LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        private void OptionsCommentCommandHandler(Brarovo.Solrivik.Model.TravelInCommentItem travelInArticleCommentItem) => this.OpenOptionsCommentDialogAsync(travelInArticleCommentItem).ConfigureAwait(false);
        private void OptionsAnswerCommandHandler(Brarovo.Solrivik.Model.TravelInAnswerItem travelInArticleAnswerItem) => this.OpenOptionsAnswerDialogAsync(travelInArticleAnswerItem).ConfigureAwait(false);
        /// <summary>
        /// Only toggles expansion locally; no service call is made.
        /// </summary>
        private void TextOverflowClickCommandHandler(Brarovo.Solrivik.Model.TravelInAnswerItem travelInArticleAnswerItem) => this.ExpandOrContractAnswer(travelInArticleAnswerItem);
        private void ImageTappedHandler(string image) => this.ImageTapped(image);
        private void LikeHandler() => this.SendLikeAsync().ConfigureAwait(false);
    }
}
