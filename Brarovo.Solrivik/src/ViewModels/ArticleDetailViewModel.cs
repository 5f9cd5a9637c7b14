/*
 * Backs the article detail screen. It loads one article and its comment threads through
 * IArticleService, exposes them as bindable properties and a CommentsObservableCollection, and
 * turns taps in the view into commands. Callers construct it and then await InitializeAsync, which
 * loads the detail first because the comment filter is built from ArticleItem.ResourcePrimKey.
 * Comments and answers are read page by page with a cursor: the last item of each response carries
 * the next cursor mark and is not kept as a visible row. The isAlreadyTapped and isSummited flags
 * stop repeated taps and overlapping sends. Sends, likes and deletes adjust counters locally and
 * report analytics events with a URL built by GetTrackUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels {
    public class ArticleDetailViewModel : BaseViewModel {
        /****CONSTANTS*****/

        /// <summary>
        /// Send message to activate keyboard comments
        /// </summary>
        public const string EVENT_GOTO_COMMENTS = "GoToComments";

        /// <summary>
        /// Message name sent by SendAnswerCommentCommandHandler with the comment id string as the
        /// sender, so a subscriber must subscribe with string as the sender type to receive it.
        /// </summary>
        public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

        /***** FIELDS *****/
        private                        ArticleReportCommentPage      articleReportCommentPage;
        /// <summary>
        /// Set by the ArticleItem constructor or by the caller before GetDetailArticleAsync runs;
        /// it feeds the detail filter, the report page and the analytics route.
        /// </summary>
        public                         long                          ArticleId { get; set; }
        /// <summary>
        /// Resolved once per instance, when field initializers run and before the constructor body.
        /// </summary>
        private          readonly      IArticleService               articleService = DependencyService.Get<IArticleService>();
        /// <summary>
        /// Inline CSS for the article body: grey links, spaced list items and a bullet image taken
        /// from Globals.ImageListBodyArticle.
        /// </summary>
        public                         string                        CssStyle { get; set; } = "a { color: rgb(98,98,98); } li{ margin-bottom: 20px; padding-left: 9px;} ul {padding-inline-start: 20px; list-style-image: url(\"" + Globals.ImageListBodyArticle + "\");}";
        /// <summary>
        /// Created on the first GetDetailArticleAsync from the ArticleId of that moment and then
        /// reused, so a later change to ArticleId does not reach this filter.
        /// </summary>
        private                        ArticleDetailFilter           articleDetailFilter;
        /// <summary>
        /// Null until GetArticleCommentsAsync(true) creates it, so Init and LoadMoreComments only
        /// have an effect once InitializeAsync has run.
        /// </summary>
        private                        ArticleCommentsFilter         articleCommentsFilter;
        /// <summary>
        /// Shared gate for ImageTapped, ImageBodyTapped and PlayHomeVideoCommandHandler; it is set
        /// on the first tap and cleared only by FinishLoad.
        /// </summary>
        private                        bool                          isAlreadyTapped = false;
        /// <summary>
        /// Shared by SendCommentAsync and SendAnswerAsync, so a comment and an answer cannot be
        /// sent at the same time either.
        /// </summary>
        private                        bool                          isSummited      = false;
        private                        User                          user;
        /// <summary>
        /// Set once a comment page comes back short or null; after that LoadMoreComments stops
        /// asking the service until the next GetArticleCommentsAsync(true) clears it.
        /// </summary>
        private                        bool                          allCommentsAreLoaded = false;
        private                        ArticleItem                   articleItem;
        private                        string                        commentText;
        private                        string                        userImage;
        /// <summary>
        /// Starts as "*", the same cursor the comment filter is created with for the first page.
        /// Afterwards it holds the mark read from the last item of the latest page and is passed to
        /// IncrementPage.
        /// </summary>
        private                        string                        nextCursorMark = "*";
        /// <summary>
        /// The constructor always overwrites this initial value with its own parameter.
        /// </summary>
        private                        bool                          loadedData     = true;
        /// <summary>
        /// Read by PopupRemoveCommentAction at the moment the popup fires.
        /// </summary>
        private                        CommentItem                   commentItemToDelete;
        private CommentsObservableCollection _comments;

        /// <summary>
        /// Array of comments filtered
        /// </summary>
        public CommentsObservableCollection Comments {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        /***** PROPERTIES*****/
        public ArticleItem ArticleItem {
            get => articleItem;
            set => SetProperty(ref articleItem, value);
        }

        public string NextCursorMark {
            get => nextCursorMark;
            set => SetProperty(ref nextCursorMark, value);
        }

        /// <summary>
        /// Property for loading data
        /// </summary>
        public bool LoadedData {
            get => loadedData;
            set => SetProperty(ref loadedData, value);
        }

        /// <summary>
        /// Text comment
        /// </summary>
        public string CommentText {
            get => commentText;
            set => SetProperty(ref commentText, value);
        }

        /// <summary>
        /// Image from user
        /// </summary>
        public string UserImage {
            get => userImage;
            set => SetProperty(ref userImage, value);
        }

        /// <summary>
        /// Comment to delete
        /// </summary>
        public CommentItem CommentItemToDelete {
            get => commentItemToDelete;
            set => SetProperty(ref commentItemToDelete, value);
        }

        /*********COMMANDS***********/

        /// <summary>
        /// Action for tapping the image
        /// </summary>
        public ICommand ImageTappedCommand { get; private set; }

        /// <summary>
        /// Action for tapping the image of a body
        /// </summary>
        public ICommand ImageBodyTappedCommand { get; private set; }

        /// <summary>
        /// Action for tapping the like button
        /// </summary>
        public ICommand LikeTappedCommand { get; private set; }

        /// <summary>
        /// Action for tapping on send answer to a comment
        /// </summary>
        public ICommand SendAnswerCommentCommand { get; }

        /// <summary>
        /// Action for tapping on LoadMore comments
        /// </summary>
        public ICommand LoadMoreCommentsCommand { get; }

        /// <summary>
        /// Action for tapping on LoadMore answers
        /// </summary>
        public ICommand LoadMoreAnswersCommand { get; }

        /// <summary>
        /// Action for tapping on options comment
        /// </summary>
        public ICommand OptionsCommentCommand { get; }

        /// <summary>
        /// Action for tapping on options Answer
        /// </summary>
        public ICommand OptionsAnswerCommand { get; }

        /// <summary>
        /// Action for tapping on textView comment
        /// </summary>
        public ICommand TextOverflowClickCommand { get; }

        /// <summary>
        /// Action for tapping on a link
        /// </summary>
        public ICommand LinkSelectedCommand { get; private set; }

        /// <summary>
        /// Action for tapping on home video button
        /// </summary>
        public ICommand PlayHomeVideoCommand { get; private set; }

        /***** METHODS *****/

        public ArticleDetailViewModel(bool loadedData = false) {
            //Init commands
            ImageTappedCommand          = new Command<ArticleImageItem>(ImageTapped);
            ImageBodyTappedCommand      = new Command<ArticleBodyWithImageSelected>(ImageBodyTapped);
            LikeTappedCommand           = new Command(LikeTapped);
            // Only asks the view to open the keyboard; the answer itself is sent later through
            // SendAnswerAsync.
            SendAnswerCommentCommand    = new Command<string>(SendAnswerCommentCommandHandler);
            LoadMoreCommentsCommand     = new Command(LoadMoreCommentsCommandHandler);
            LoadMoreAnswersCommand      = new Command<string>(LoadMoreAnswersCommandHandler);
            OptionsCommentCommand       = new Command<CommentItem>(OptionsCommentCommandHandler);
            OptionsAnswerCommand        = new Command<AnswerItem>(OptionsAnswerCommandHandler);
            TextOverflowClickCommand    = new Command<AnswerItem>(TextOverflowClickCommandHandler);
            LinkSelectedCommand         = new Command<string>(LinkSelectedCommandHandler);
            PlayHomeVideoCommand        = new Command(PlayHomeVideoCommandHandler);
            
            //Init variables

            Comments   = new CommentsObservableCollection();
            // Read once at construction, so later changes to the stored login data are not seen by
            // this instance; every CommentItem and AnswerItem built here receives this user.
            user       = PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA);
            // The ArticleItem overload passes true when it already has an item, so the view can
            // show that item before the detail request returns.
            LoadedData = loadedData;

            // articleCommentsFilter is always null at this point, so this call does nothing during
            // construction; it only resets pagination when called again later.
            Init();
        }

        /// <summary>
        /// The chained constructor runs first, so the commands, the collection and the user already
        /// exist when the item's id, object and title are copied in.
        /// </summary>
        public ArticleDetailViewModel(ArticleItem articleItem) : this(articleItem != null) {
            if (articleItem != null) {
                ArticleId   = articleItem.Id;
                ArticleItem = articleItem;
                Title       = articleItem.Title;
            }
        }

        /// <summary>
        /// Resets the existing comment filter to the same page size and the same second value of 5
        /// that GetArticleCommentsAsync(true) uses when it creates the filter.
        /// </summary>
        public void Init() {
            if (articleCommentsFilter != null) {
                articleCommentsFilter.ResetPagination(GenericUtils.GetPageSize(), 5);
            }
        }

        /// <summary>
        /// Detail must finish first: GetArticleCommentsAsync(true) reads
        /// ArticleItem.ResourcePrimKey, which is null-safe only after an item exists.
        /// </summary>
        public async Task InitializeAsync() {
            await GetDetailArticleAsync();
            await GetArticleCommentsAsync(true);
        }

        /// <summary>
        /// Has no try/catch, unlike the other loaders, so a failing service call propagates to
        /// whoever awaits this method or InitializeAsync.
        /// </summary>
        public async Task GetDetailArticleAsync() {
            // True when an item was handed to the constructor and false on a cold open, so a
            // loading state shows only when there is nothing to display yet.
            LoadedData = ArticleItem != null;

            if (articleDetailFilter == null) {
                articleDetailFilter = new ArticleDetailFilter(ArticleId);
            }

            Service.Model.Article article = await articleService.GetDetailArticleAsync(articleDetailFilter, true);

            // A new item is built only on the first load; otherwise the existing instance is
            // reloaded in place, so views bound to ArticleItem keep the same object.
            if (ArticleItem == null) {
                ArticleItem = new ArticleItem(article, user);
            } else {
                ArticleItem.ArticleItemReload(article, user);
            }

            LoadedData = ArticleItem != null;

            // Refreshed on every detail load, even though the user field itself is read only once.
            LoadPhotoUser();

            // Sent after ArticleItem is filled because GetTrackUrl reads its ClassTypeId and
            // TitleRequired.
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), ArticleItem.TitleContent));
        }

        /// <summary>
        /// With no stored user, user?.UrlFoto yields null and that null is what reaches
        /// GetUrlImageProfile.
        /// </summary>
        private void LoadPhotoUser() {
            //Foto del usuario
            UserImage = RouterUtils.GetUrlImageProfile(user?.UrlFoto);
        }

        
        /// <summary>
        /// With init true it starts a fresh first page; with false it fetches the page that
        /// LoadMoreComments has already advanced the filter to. Errors, including a null
        /// ArticleItem, are logged and swallowed, and Comments keeps whatever was added before.
        /// </summary>
        public async Task GetArticleCommentsAsync(bool init) {
            try {
                if (init) {
                    // Cursor "*" asks for the first page; the page size comes from GenericUtils
                    // and the 5 matches the value Init resets to.
                    articleCommentsFilter = new ArticleCommentsFilter(ArticleItem.ResourcePrimKey, string.Empty, "*", GenericUtils.GetPageSize(), 5);
                    // Cleared before the request, so a reload briefly shows an empty list and
                    // stays empty if the request fails.
                    Comments?.Clear();
                    allCommentsAreLoaded = false;
                }
                IList<Comment> serviceComments = await articleService.GetCommentsArticleAsync(articleCommentsFilter, true);
                if (serviceComments != null && serviceComments.Any()) {
                    var lastComment = serviceComments.Count - 1;
                    // The cursor for the next page is read from the final element of the response.
                    NextCursorMark = serviceComments[lastComment].NextCursorMark;
                    Comments.AddRange(serviceComments
                                      .Select(c => new CommentItem(c, user, ArticleItem.ResourcePrimKey))
                                      .ToList<IParentCommentRow>());
                    // After the page is appended, the final row of Comments is removed, so one
                    // item per response is treated as extra and is not kept.
                    Comments.RemoveAt(Comments.Count - 1);
                }

                // The extra item is discounted: with a page size of 10, a response of 11 leaves
                // loading open, while 7 items (7 - 1 = 6 < 10) or null marks all comments as
                // loaded.
                if (serviceComments == null || serviceComments.Count - 1 < GenericUtils.GetPageSize()) {
                    allCommentsAreLoaded = true;
                }
            } catch (Exception ex) {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Method for show the image tapped
        /// </summary>
        public void ImageTapped(ArticleImageItem item) {
            // Ignores taps while an earlier tap's page is still within FinishLoad's delay.
            if (!isAlreadyTapped) {
                isAlreadyTapped = true;
                // Videos open a modal VideoPage with no route; everything else opens an image
                // viewer.
                if (item.IsVideo) {
                    var videoViewModel = new VideoViewModel(null) {VideoParameter = RouterUtils.GetUriFromPath(item.UrlVideo)};
                    Page videoPage = new VideoPage() {
                        BindingContext = videoViewModel
                    };
                    // FinishLoad is chained to the ShowModalAsync task, so the gate reopens about
                    // one second after that task completes; nothing awaits the chain.
                    RootPage.Instance(null).ShowModalAsync(videoPage).ContinueWith(arg => FinishLoad()).ConfigureAwait(false);
                } else {
                    // Videos are filtered out, so the viewer swipes through still images only,
                    // starting at the tapped item's Url.
                    List<ArticleImageItem> listOfImages = new List<ArticleImageItem>(ArticleItem.Images.Where(i => !i.IsVideo));

                    List<string> listOfSource = new List<string>();
                    listOfSource.AddRange(listOfImages.Select(i => i.Url));


                    IImageViewerService imageViewer = DependencyService.Get<IImageViewerService>();
                    // A platform IImageViewerService, when one is registered, takes priority;
                    // FinishLoad is started without awaiting, so the gate reopens one second later
                    // while this method returns at once.
                    if (imageViewer != null) {
                        imageViewer.View(listOfSource, item.Url, null);
                        this.FinishLoad();
                        return;
                    }

                    // Fallback when no native viewer is registered: a modal carousel over the same
                    // list, starting at the same image.
                    Page carouselImagesPage = new CarouselImagesPage {
                                                                         BindingContext = new CarouselImagesViewModel(listOfSource, item.Url)
                                                                     };
                    RootPage.Instance(null).ShowModalAsync(carouselImagesPage).ContinueWith(arg => FinishLoad()).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Métdo para mostrar la imagen tapeada (Body)
        /// </summary>
        /// <param name="articleBodyWithImageSelected">imagen tapeada</param>
        public void ImageBodyTapped(ArticleBodyWithImageSelected articleBodyWithImageSelected) {
            // Both parts are read before the gate is checked, so a null argument throws here even
            // during the one-second lockout.
            ArticleImageItem articleImage     = articleBodyWithImageSelected.ArticleImageSelected;
            ArticleBodyItem  articleBodyItem = articleBodyWithImageSelected.ArticleBody;

            // Same flow as ImageTapped, but the image list comes from the tapped body block rather
            // than from the whole article.
            if (!isAlreadyTapped) {
                isAlreadyTapped = true;
                if (articleImage.IsVideo) {
                    var videoViewModel = new VideoViewModel(null) {VideoParameter = RouterUtils.GetUriFromPath(articleImage.UrlVideo)};
                    Page videoPage = new VideoPage() {
                        BindingContext = videoViewModel
                    };
                    RootPage.Instance(null).ShowModalAsync(videoPage).ContinueWith(arg => FinishLoad()).ConfigureAwait(false);
                } else {
                    // Only the images of this one body block are offered for swiping, not the rest
                    // of the article.
                    List<ArticleImageItem> listOfImages = new List<ArticleImageItem>(articleBodyItem.Images.Where(i => !i.IsVideo));

                    List<string> listOfSource = new List<string>();
                    listOfSource.AddRange(listOfImages.Select(i => i.Url));

                    IImageViewerService imageViewer = DependencyService.Get<IImageViewerService>();
                    if (imageViewer != null) {
                        imageViewer.View(listOfSource, articleImage.Url, null);
                        this.FinishLoad();
                        return;
                    }

                    Page carouselImagesPage = new CarouselImagesPage {
                                                                         BindingContext = new CarouselImagesViewModel(listOfSource, articleImage.Url)
                                                                     };
                    RootPage.Instance(null).ShowModalAsync(carouselImagesPage).ContinueWith(arg => FinishLoad()).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// The one-second delay absorbs double taps that arrive while a modal is opening.
        /// </summary>
        private async Task FinishLoad() {
            await Task.Delay(1000);
            isAlreadyTapped = false;
        }

        /// <summary>
        /// Action for tapping the like button
        /// </summary>
        private void LikeTapped() {
            // Starts the like without awaiting; LikeTappedAsync catches and logs its own
            // exceptions.
            LikeTappedAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Action for tapping the like button
        /// </summary>
        private async Task LikeTappedAsync() {
            try {
                // The vote is flipped locally before the request, e.g. HasVoted false with 12
                // likes becomes HasVoted true, the red icon and 13 likes. The catch only logs, so
                // local state keeps the change if the request throws.
                var articleLike = !ArticleItem.HasVoted;
                ArticleItem.HasVoted = articleLike;
                ArticleItem.ImgLike = articleLike ? "ic_like_red.png" : "ic_like.png";
                ArticleItem.Likes = articleLike ? ArticleItem.Likes + 1 : ArticleItem.Likes - 1;
                await articleService.SendLikeArticleAsync(ArticleItem.Id, articleLike);

                if (articleLike) {
                    // The analytics event matches the new state: like when the vote was just set,
                    // unlike when it was cleared.
                    GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), articleItem.TitleContent);
                } else {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), articleItem.TitleContent);
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for send a comment to the liferay server
        /// </summary>
        /// <returns>Comment added</returns>
        public async Task<ICommentRow> SendCommentAsync() {
            // Returns at once while another comment or answer send is in flight.
            if (isSummited) {
                return null;
            }

            try {
                // isSummited stops a second send while one is in flight; it is reset in finally,
                // so a thrown request does not leave sending locked.
                if (string.IsNullOrWhiteSpace(CommentText) || isSummited) {
                    return null;
                }

                isSummited = true;

                // Subscribers are told before the request starts, so they react even when the send
                // later fails.
                MessagingCenter.Instance.Send(this, EVENT_GOTO_COMMENTS);

                // The text is trimmed before sending; an all-whitespace text never gets here
                // because of the check above.
                Service.Model.Comment comment = await articleService.SendCommentArticleAsync(CommentText.Trim(), ArticleItem.ResourcePrimKey);
                if (comment != null) {
                    // The returned comment has its photo and screen name filled from the local
                    // user before the row is built.
                    comment.UrlPhoto  = user.UrlFoto;
                    comment.ScreenName = user.ScreenName;
                    var commentItem = new CommentItem(comment, user, ArticleItem.ResourcePrimKey);
                    // A new comment goes to index 0, at the top, while loaded pages are appended
                    // at the end.
                    Comments.Insert(0, commentItem);

                    //Actualizamos datos comentadio
                    CommentText = string.Empty;
                    // The article's comment counter grows only after the service returns a
                    // comment.
                    ArticleItem.NumComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), articleItem.TitleContent);
                    return commentItem;
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            } finally {
                // Runs on success, null result and exception alike, so sending is unlocked in
                // every case.
                isSummited = false;
            }

            // Reached when the service returns null or throws.
            return null;
        }

        /// <summary>
        /// Method for send a Answer to the liferay server
        /// </summary>
        /// <returns>Answer added</returns>
        public async Task<ICommentRow> SendAnswerAsync(string commentId) {
            // Same guard and flow as SendCommentAsync; the difference is that the new row attaches
            // to the comment with this id.
            if (isSummited) {
                return null;
            }

            try {
                if (string.IsNullOrWhiteSpace(CommentText) || isSummited) {
                    return null;
                }

                isSummited = true;

                MessagingCenter.Instance.Send(this, EVENT_GOTO_COMMENTS);

                // The comment id, the trimmed text and the article's ResourcePrimKey identify the
                // answer's place.
                Service.Model.Answer      answer     = await articleService.SendAnswerArticleAsync(commentId, CommentText.Trim(), ArticleItem.ResourcePrimKey);
                if (answer != null) {
                    answer.UrlPhoto   = user.UrlFoto;
                    answer.ScreenName = user.ScreenName;

                    //Actualizamos datos comentario
                    CommentText = string.Empty;
                    var answerItem = new AnswerItem(answer, user);
                    Comments.Add(answerItem, false);
                    ArticleItem.NumComments++;
                    // The parent is looked up after the answer is added; its AnswerCount grows
                    // only when a CommentItem parent is found, while NumComments has already grown
                    // either way.
                    var parentComment = Comments.GetParentComment(answerItem) as CommentItem;
                    if (parentComment != null) {
                        parentComment.AnswerCount++;
                    }

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), articleItem.TitleContent);
                    return answerItem;
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            } finally {
                isSummited = false;
            }

            return null;
        }

        /// <summary>
        /// Method for load more comments on rapid response
        /// </summary>
        private async Task LoadMoreComments() {
            try {
                // Does nothing once a short page has been seen, and never resets the flag itself.
                if (!allCommentsAreLoaded) {
                    // Advances the filter with the cursor read from the previous page before
                    // fetching.
                    articleCommentsFilter.IncrementPage(NextCursorMark);
                    await GetArticleCommentsAsync(false);
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for load more anwers
        /// </summary>
        private async Task LoadMoreAnswersAsync(string commentId) {
            try {
                // Unknown ids, or parents that are not CommentItem, end the call quietly.
                var comment = Comments.GetParentComment(commentId) as CommentItem;
                if (comment == null) {
                    return;
                }
                
                // Each comment has its own ArticleAnswersFilter, so answer paging is independent
                // per comment.
                IList<Service.Model.Answer> serviceAnswers = await articleService.GetAnswersArticleAsync(comment.ArticleAnswersFilter, true);
                if (serviceAnswers !=  null && serviceAnswers.Any()) {
                    var lastAnswer = serviceAnswers.Count - 1;

                    //Incrementamos la página para la siguiente búsquedad de respuestas
                    comment.ArticleAnswersFilter.IncrementPage(serviceAnswers[lastAnswer].NextCursorMark);
                    // Unlike comment pages, the cursor-carrying last answer is removed from the
                    // response itself before rows are built.
                    serviceAnswers.RemoveAt(lastAnswer);

                    // Worked example: AnswerCount 3 with 6 answers returned leaves 5 after the
                    // removal; 3 - 1 (old load-more row) + 5 = 7, and since 5 answers came back
                    // HasMore is true and one more row is counted, giving 8.
                    if (serviceAnswers.Any()) {
                        //Last answer is the new "load more button", so we remove the old one
                        comment.AnswerCount--;

                        //Add the number of returned comments
                        comment.AnswerCount += serviceAnswers.Count;

                        //If page return 5 comments, load more button must be showed
                        comment.HasMore = serviceAnswers.Count == 5;
                        // AnswerCount counts the load-more row as well as the answers, so it is
                        // added back only when another page is expected.
                        if (comment.HasMore) {
                            //Configure load more button for the next request
                            comment.HasMore = true;

                            //Add the load more button
                            comment.AnswerCount++;
                        }


                        // The new answers are added under their parent comment rather than at the
                        // end of the list.
                        Comments.AddRange(serviceAnswers.Select(a => new AnswerItem(a, user)).ToList<IChildCommentRow>(), comment, true);
                    }
                }

            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for removing a comment
        /// </summary>
        /// <param name="commentItem">Comment to remove</param>
        private async Task RemoveCommentAsync(CommentItem commentItem) {
            try {
                if (commentItem != null) {
                    // MessageId is parsed with long.Parse; a non-numeric id throws a
                    // FormatException that the catch below only logs.
                    var filter = new CommentDeleteFilter {
                                                             ClassName                 = "com.liferay.portlet.journal.model.JournalArticle",
                                                             ClassPk                   = ArticleItem.ResourcePrimKey,
                                                             GroupId                   = ConfigurationFacade.Configuration.General["groupId"].ToString(),
                                                             MessageId                 = long.Parse(commentItem.MessageId),
                                                             PermissionClassName       = "com.liferay.portlet.journal.model.JournalArticle",
                                                             PermissionClassPk         = ArticleItem.ResourcePrimKey,
                                                             PermissionOwnerId         = commentItem.UserId
                                                         };

                    var response = await articleService.DeleteCommentArticleAsync(filter);
                    // A null response leaves the list and the counters unchanged.
                    if (response != null) {
                        Comments.Remove(commentItem);
                        // Only one is subtracted from NumComments, whatever answers hung under the
                        // removed comment.
                        ArticleItem.NumComments--;
                        GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), articleItem.TitleContent);
                    }
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for expand or contract a answer
        /// </summary>
        /// <param name="answerItem">Answer to expand or contract</param>
        private void ExpandOrContractAnswer(AnswerItem answerItem) {
            if (answerItem == null) {
                return;
            }
            // Flips expansion, e.g. a collapsed answer becomes expanded, then hands the same item
            // to ReplaceAnswer as both old and new row.
            answerItem.IsExpanded = !answerItem.IsExpanded;
            Comments.ReplaceAnswer(answerItem, answerItem);
        }

        /// <summary>
        /// Method for removing an answer
        /// </summary>
        /// <param name="answerItem">Answer to remove</param>
        private async Task RemoveAnswerAsync(AnswerItem answerItem) {
            // Unlike RemoveCommentAsync, the answer's MessageId is passed as is, without parsing.
            try {
                if (answerItem != null) {
                    var filter = new CommentDeleteFilter {
                                                             ClassName                 = "com.liferay.portlet.journal.model.JournalArticle",
                                                             ClassPk                   = ArticleItem.ResourcePrimKey,
                                                             GroupId                   = ConfigurationFacade.Configuration.General["groupId"].ToString(),
                                                             MessageId                 = answerItem.MessageId,
                                                             PermissionClassName       = "com.liferay.portlet.journal.model.JournalArticle",
                                                             PermissionClassPk         = ArticleItem.ResourcePrimKey,
                                                             PermissionOwnerId         = answerItem.UserId
                                                         };
                    var response = await articleService.DeleteAnswerArticleAsync(filter);
                    if (response != null) {
                        // The row leaves the collection first; the counters then drop only when a
                        // CommentItem parent is still found for it.
                        Comments.Remove(answerItem);

                        var parentComment = Comments.GetParentComment(answerItem) as CommentItem;
                        if (parentComment != null) {
                            ArticleItem.NumComments--;
                            parentComment.AnswerCount--;
                        }

                        GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), articleItem.TitleContent);
                    }
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for open options comment dialog
        /// </summary>
        private async Task OpenOptionsCommentDialogAsync(CommentItem commentItem) {
            // A null item returns before any dialog is shown.
            try {
                if (commentItem == null) {
                    return;
                }

                string keyResult;
                // Android shows a titled sheet with no cancel button; other platforms show an
                // untitled sheet with a cancel button. Delete is offered only to the comment's
                // owner.
                if (Device.RuntimePlatform == Device.Android) {
                    if (commentItem.IsOwner) {
                        keyResult = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report, TextResources.is_feed_delete);
                    } else {
                        keyResult = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_report);
                    }
                } else {
                    if (commentItem.IsOwner) {
                        keyResult = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report, TextResources.is_feed_delete);
                    } else {
                        keyResult = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
                    }
                }

                // Navigation is posted to the main thread because this code may resume off it.
                if (keyResult == TextResources.is_feed_report) {
                    Device.BeginInvokeOnMainThread(async () => await NavigateToCommentReportPageAsync(commentItem));
                }

                // Deletion is confirmed in a popup first; the yes callback starts
                // RemoveCommentAsync without awaiting it.
                if (keyResult == TextResources.is_feed_delete) {
                    Device.BeginInvokeOnMainThread(async () => {
                        await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no, (o, e) => { RemoveCommentAsync(commentItem).ConfigureAwait(false); });
                    });
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for open options answer dialog
        /// </summary>
        private async Task OpenOptionsAnswerDialogAsync(AnswerItem answerItem) {
            // No null check here; a null answer is ignored later by RemoveAnswerAsync.
            try {
                string keyResult;
                if (Device.RuntimePlatform == Device.Android) {
                    keyResult = await AlertUtils.DisplayActionSheet(TextResources.is_feed_select_option, null, null, TextResources.is_feed_delete);
                } else {
                    keyResult = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
                }

                if (keyResult == TextResources.is_feed_delete) {
                    // Answers are deleted straight from the sheet, with no confirmation popup as
                    // comments have.
                    await RemoveAnswerAsync(answerItem);
                }
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Method for navigate to comment report
        /// </summary>
        /// <param name="commentItem">Comment to report</param>
        private async Task NavigateToCommentReportPageAsync(CommentItem commentItem) {
            // The report page is built once and reused; later reports only update the article and
            // message ids, keeping the title set at creation.
            try {
                if (articleReportCommentPage == null) {
                    articleReportCommentPage = new ArticleReportCommentPage {
                                                                                BindingContext = new ArticleReportCommentViewModel() {
                                                                                                                                         ArticleId = this.ArticleId,
                                                                                                                                         MessageId = long.Parse(commentItem.MessageId),
                                                                                                                                         Title     = TextResources.is_feed_report
                                                                                                                                     }
                                                                            };
                } else {
                    // Change contextual information
                    articleReportCommentPage.BindingContext.ArticleId = this.ArticleId;
                    articleReportCommentPage.BindingContext.MessageId = long.Parse(commentItem.MessageId);
                }

                // A failure to parse MessageId or to push is logged and the page is not shown.
                await PushAsync(articleReportCommentPage);
            } catch (Exception exception) {
                log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Deletes whatever CommentItemToDelete holds at call time; a null value is ignored by
        /// RemoveCommentAsync.
        /// </summary>
        private void PopupRemoveCommentAction(object sender, EventArgs e) {
            RemoveCommentAsync(CommentItemToDelete).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Asks the friendly-URL facade for the detail route with the article's category route as a
        /// hint, falling back when it returns the route unchanged. Example: ArticleId 42 and
        /// TitleRequired "my-title": if the facade returns "/articles/detail/42", the result is the
        /// configured pageNews path plus "/my-title" for the all-news ClassTypeId, else
        /// "/articles/my-title".
        /// </summary>
        private string GetTrackUrl() {
            var trackUrl = string.Empty;
            var route    = $"/articles/detail/{ArticleId}";
            var routes = new List<string> {
                                              $"/articles/{ArticleItem.ClassTypeId}"
                                          };
            trackUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(route, routes, ArticleItem.TitleRequired);
            if (trackUrl.Equals(route)) {
                var classTypeIdNewsAll = ConfigurationFacade.Configuration.News["classTypeIdNewsAll"].ToString();
                var pageNews           = ConfigurationFacade.Configuration.GoogleAnalytics["pageNews"].ToString();
                // A null ClassTypeId always takes the "/articles" branch.
                trackUrl = ArticleItem.ClassTypeId != null && ArticleItem.ClassTypeId.Equals(classTypeIdNewsAll) ? pageNews : "/articles";
                trackUrl = $"{trackUrl}/{ArticleItem.TitleRequired}";
            }

            return trackUrl;
        }
        
        /// <summary>
        /// Method for handling command to send answer to a comment
        /// </summary>
        /// <param name="commentId">Comment to answer</param>
        private void SendAnswerCommentCommandHandler(string commentId) {
            // The comment id itself is the sender, so subscribers learn which comment to answer
            // from it.
            MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
        }

        private void LoadMoreCommentsCommandHandler() {
            // The returned task is not awaited; the called method catches and logs its own
            // exceptions, so the command returns at once.
            LoadMoreComments().ConfigureAwait(false);
        }

        private void LoadMoreAnswersCommandHandler(string commentId) {
            LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
        }

        private void OptionsCommentCommandHandler(CommentItem commentItem) {
            OpenOptionsCommentDialogAsync(commentItem).ConfigureAwait(false);
        }

        private void OptionsAnswerCommandHandler(AnswerItem answerItem) {
            OpenOptionsAnswerDialogAsync(answerItem).ConfigureAwait(false);
        }

        private void TextOverflowClickCommandHandler(AnswerItem answerItem) {
            ExpandOrContractAnswer(answerItem);
        }

        private void LinkSelectedCommandHandler(string route) {
            // The link route goes straight to the navigation facade; its task is not awaited.
            NavigationServiceFacade.NavigateAsync(route, false).ConfigureAwait(false);
        }

        private void PlayHomeVideoCommandHandler() {
            // Needs a non-empty HomeVideo and an open tap gate; unlike image taps, the video view
            // model gets the analytics route.
            if (!string.IsNullOrEmpty(ArticleItem.HomeVideo) && !isAlreadyTapped) {
                isAlreadyTapped = true;
                var        route         = GetTrackUrl();
                var        videoViewModel = new VideoViewModel(route) {VideoParameter = RouterUtils.GetUriFromPath(ArticleItem.HomeVideo)};
                Page videoPage = new VideoPage() {
                    BindingContext = videoViewModel
                };
                RootPage.Instance(null).ShowModalAsync(videoPage).ContinueWith(arg => FinishLoad()).ConfigureAwait(false);
            }
        }
    }
}
