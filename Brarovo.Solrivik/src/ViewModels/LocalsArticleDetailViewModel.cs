using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using Brarovo.Solrivik.Mappers;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class LocalsArticleDetailViewModel : BaseViewModel, IFriendlyUrl
    {

		public const string OPEN_KEYBOARD_TO_ANSWER_COMMENT = "OPEN_KEYBOARD_TO_ANSWER_COMMENT";

		readonly ArticleRequest localsArticleRequest;
		readonly ArticleCommentRequest commentsRequest;
		readonly IArticleGecoService articleGecoService = DependencyService.Get<IArticleGecoService>();

		LocalsReportCommentPage localsReportCommentPage;
		readonly GecoUser currentUser;

		bool isSubmitting;

		bool mediaIsOpening;
        bool isResfreshing;
		string userImage;
		string commentText;

		LocalsArticleItem localsArticleItem;
		CommentsObservableCollection _comments;
		ObservableCollection<LocalsArticleSectionItem> sections;

		public string FriendlyUrl { get; set; }

		private LocalsArticleDetailViewModel() : base()
		{
			// The shared service instance is set to the locals site before any request this view
			// model makes.
			articleGecoService.SiteId = SiteHeadersGlobals.LocalsValue;

			RefreshCommand = new Command(RefreshCommandHandler);
			SendAnswerCommentCommand = new Command<string>(SendAnswerCommentCommandHandler);
			LoadMoreCommentsCommand = new Command(LoadMoreCommentsCommandHandler);
			LoadMoreAnswersCommand = new Command<string>(LoadMoreAnswersCommandHandler);
			OptionsCommentCommand = new Command<LocalsCommentItem>(OptionsCommentCommandHandler);
			OptionsAnswerCommand = new Command<LocalsAnswerItem>(OptionsAnswerCommandHandler);
			TextOverflowClickCommand = new Command<LocalsAnswerItem>(TextOverflowClickCommandHandler);

			MediaTappedCommand = new Command<LocalsMediaItemSectionSelection>(MediaTappedCommandHandler);
			LikeArticleCommand = new Command(LikeArticleCommandHandler);
			MainMediaTappedCommand = new Command(MainMediaTappedCommandHandler);

			Comments = new CommentsObservableCollection();

			currentUser = Facades.Get<Services.IInetGecoUserService>().OwnUser;

			// Current user image
			UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);

		}

		public LocalsArticleDetailViewModel(string localsArticleId) : this()
		{
			localsArticleRequest = new ArticleRequest(localsArticleId);
			commentsRequest = new ArticleCommentRequest(localsArticleId);
		}

		public LocalsArticleDetailViewModel(LocalsArticleItem localsArticleItem) : this()
		{
			localsArticleRequest = new ArticleRequest(localsArticleItem.IdArticle);
			commentsRequest = new ArticleCommentRequest(localsArticleItem.IdArticle);
			LocalsArticleItem = localsArticleItem;
		}

		#region Commands

		/// <summary>
		/// Refreshes the command.
		/// </summary>
		public ICommand RefreshCommand { get; }
		/// <summary>
		/// Sends the answer comment command.
		/// </summary>
		public ICommand SendAnswerCommentCommand { get; }
		/// <summary>
		/// Loads the more comments command.
		/// </summary>
		public ICommand LoadMoreCommentsCommand { get; }
		/// <summary>
		/// Loads the more answers command.
		/// </summary>
		public ICommand LoadMoreAnswersCommand { get; }
		/// <summary>
		/// Options the comment command.
		/// </summary>
		public ICommand OptionsCommentCommand { get; }
		/// <summary>
		/// Options the answer command.
		/// </summary>
		public ICommand OptionsAnswerCommand { get; }
		/// <summary>
		/// Texts the overflow click command.
		/// </summary>
		public ICommand TextOverflowClickCommand { get; }
		/// <summary>
		/// Media tapped command.
		/// </summary>
		public ICommand MediaTappedCommand { get; }

		/// <summary>
		/// Gets or sets the like article command.
		/// </summary>
		/// <value>The like article command.</value>
		public ICommand LikeArticleCommand { get; set; }
		/// <summary>
		/// Mains the media tapped command.
		/// </summary>
		public ICommand MainMediaTappedCommand { get; }

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is refreshing.
		/// </summary>
		/// <value><c>true</c> if this instance is refreshing; otherwise, <c>false</c>.</value>
		public bool IsRefreshing
		{
			get { return isResfreshing; }
			set { SetProperty(ref isResfreshing, value); }
		}

		/// <summary>
		/// Gets or sets the user image.
		/// </summary>
		/// <value>The user image.</value>
		public string UserImage
		{
			get { return userImage; }
			set { SetProperty(ref userImage, value); }
		}

		/// <summary>
		/// Gets or sets the comment text.
		/// </summary>
		/// <value>The comment text.</value>
		public string CommentText
		{
			get { return commentText; }
			set { SetProperty(ref commentText, value); }
		}

		/// <summary>
		/// Gets or sets the locals article item.
		/// </summary>
		/// <value>The locals article item.</value>
		public LocalsArticleItem LocalsArticleItem
		{
			get { return localsArticleItem; }
			set { SetProperty(ref localsArticleItem, value); }
		}


		/// <summary>
		/// Gets or sets the comments.
		/// </summary>
		/// <value>The comments.</value>
		public CommentsObservableCollection Comments
		{
			get { return _comments; }
			set { SetProperty(ref _comments, value); }
		}

		/// <summary>
		/// Gets or sets the article sections.
		/// </summary>
		/// <value>The article sections.</value>
		public ObservableCollection<LocalsArticleSectionItem> Sections
		{
			get { return sections; }
			set { SetProperty(ref sections, value); }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Sends the comment asynchronous.
		/// </summary>
		/// <returns>The comment asynchronous.</returns>
		public async Task<ICommentRow> SendCommentAsync()
		{
			// A blank text or a send already running returns null. isSubmitting is shared with
			// SendAnswerAsync, so only one comment or answer can be in flight at a time.
			if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting)
			{
				return null;
			}

			try
			{
				isSubmitting = true;

				// The text is trimmed before sending. The blank check above sees the untrimmed
				// text, but whitespace-only text is already rejected there.
				var comment = await articleGecoService.SendCommentAsync(new ArticleAddCommentRequest(LocalsArticleItem.IdArticle, CommentText.Trim()));
				if (comment != null)
				{
					var localsCommentItem = new LocalsCommentItem(comment, currentUser);
					Comments.Add(localsCommentItem);

					// The text box is cleared only when the server returns the comment, so a
					// failed send keeps the user's text for retry.
					CommentText = string.Empty;

					LocalsArticleItem.CountComments++;
                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), LocalsArticleItem.TitleContent);

                    return localsCommentItem;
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
		/// Sends the answer asynchronous.
		/// </summary>
		/// <returns>The answer asynchronous.</returns>
		/// <param name="commentId">Comment identifier.</param>
		public async Task<ICommentRow> SendAnswerAsync(string commentId)
		{
			// Same rules as SendCommentAsync, and a missing commentId also returns null without a
			// request.
			if (string.IsNullOrWhiteSpace(CommentText) || isSubmitting || string.IsNullOrEmpty(commentId))
			{
				return null;
			}

			try
			{
				isSubmitting = true;

				var answer = await articleGecoService.SendAnswerToCommentAsync(new ArticleAddAnswerToCommentRequest(commentId, CommentText.Trim()));
				if (answer != null)
				{
					CommentText = string.Empty;

					var localsAnswerItem = new LocalsAnswerItem(answer, currentUser);
					Comments.Add(localsAnswerItem, true);

					// Update answer count of comment
					if (Comments.GetParentComment(localsAnswerItem) is LocalsCommentItem parentComment)
					{
						parentComment.AnswerCount++;
					}

                    GoogleAnalyticsService.SetAnalyticsEventArticleComment(GetTrackUrl(), LocalsArticleItem.TitleContent);

                    return localsAnswerItem;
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
		/// Initializes the page asynchronous.
		/// </summary>
		/// <returns>The page asynchronous.</returns>
		public async Task InitializePageAsync()
		{
			await LoadLocalsArticleAsync();
			// Comments load without being awaited, so InitializePageAsync finishes once the
			// article is in, and RefreshAsync clears IsRefreshing while comments may still be
			// arriving. Exceptions are logged inside LoadCommentsAsync, so the unobserved task
			// does not lose them.
			LoadCommentsAsync().ConfigureAwait(false); // In wants to async load comments...
		}


		#endregion

		#region Private methods


		/// <summary>
		/// Loads the locals article asynchronous.
		/// </summary>
		/// <returns>The locals article asynchronous.</returns>
		private async Task LoadLocalsArticleAsync()
		{
			try
			{
				var jsonLocalsArticle = await articleGecoService.GetArticleAsync(localsArticleRequest);

				// When the screen was opened with an item, that instance is reloaded in place, so
				// other bindings to it keep working. Otherwise a new item is built from the
				// response.
				if (LocalsArticleItem != null)
				{
					LocalsArticleItem.Reload(jsonLocalsArticle);
					Sections = LocalsArticleItem.Sections;
				}
				else
				{
					LocalsArticleItem = new LocalsArticleItem(jsonLocalsArticle);
					Sections = LocalsArticleItem.Sections;
				}
			}
			catch (Exception e)
			{
				log.WriteLine(e);
			}
			finally
			{
				// The page view is sent even when loading fails. The title is then null if no item
				// was passed in.
				GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), LocalsArticleItem?.TitleContent));
			}
		}

		/// <summary>
		/// Loads the comments asynchronous.
		/// </summary>
		/// <returns>The comments asynchronous.</returns>
		private async Task LoadCommentsAsync()
		{
			try
			{
				// Clearing and resetting come before the fetch, so a refresh always starts from
				// the first page with an empty list. If the fetch fails the list stays empty.
				Comments?.Clear();
				commentsRequest.Reset();

				var jsonComments = await articleGecoService.GetCommentsAsync(commentsRequest);

				if (jsonComments != null)
				{
					Comments.AddRange(jsonComments.Select(c => new LocalsCommentItem(c, currentUser)).ToList<IParentCommentRow>());
				}
			}
			catch (Exception e)
			{
                log.WriteLine(e);
			}
		}

		/// <summary>
		/// Refreshs the asynchronous.
		/// </summary>
		/// <returns>The asynchronous.</returns>
		private async Task RefreshAsync()
		{
			IsRefreshing = true;
			await InitializePageAsync();
			IsRefreshing = false;
		}

		/// <summary>
		/// Loads the more comments asynchronous.
		/// </summary>
		/// <returns>The more comments asynchronous.</returns>
		private async Task LoadMoreCommentsAsync()
		{
			try
			{
				// More pages are only asked for while fewer parent comments are shown than the
				// article's CountComments. With 25 comments and 20 shown, the next page is
				// requested; once 25 are shown, the call does nothing. CountComments also changes
				// locally on send and delete, so it stays aligned with the list.
				if (LocalsArticleItem != null && Comments != null && Comments.ParentCommentsCount < LocalsArticleItem.CountComments)
				{
					// The page goes up before the request and is not rolled back on failure, so a
					// failed page is skipped on the next call. LoadCommentsAsync resets the
					// request to the first page on refresh.
					commentsRequest.IncrementPage();

					var jsonComments = await articleGecoService.GetCommentsAsync(commentsRequest);

					if (jsonComments != null)
					{
						Comments.AddRange(jsonComments.Select(c => new LocalsCommentItem(c, currentUser)).ToList<IParentCommentRow>());
					}
				}
			}
			catch (Exception e)
			{
				log.WriteLine(e);
			}
		}

		/// <summary>
		/// Loads the more answers asynchronous.
		/// </summary>
		/// <returns>The more answers asynchronous.</returns>
		/// <param name="commentId">Comment identifier.</param>
		private async Task LoadMoreAnswersAsync(string commentId)
		{
			try
			{
				// Only a parent LocalsCommentItem with an AnswerRequest can page its answers.
				// Other ids are ignored.
				if (Comments.GetParentComment(commentId) is LocalsCommentItem comment && comment.AnswerRequest != null)
				{
					var answers = await articleGecoService.GetAnswersAsync(comment.AnswerRequest);
					if (answers != null)
					{
						// Answers are added first, and the answer page advances only when the
						// result is not null. A failed or null fetch retries the same page next
						// time.
						Comments.AddRange(answers.Select(a => new LocalsAnswerItem(a, currentUser)).ToList<IChildCommentRow>(), comment, true);
						comment.AnswerRequest.IncrementPage();
					}
				}
			}
			catch (Exception e)
			{
				log.WriteLine(e);
			}
		}

		/// <summary>
		/// Removes the comment asynchronous.
		/// </summary>
		/// <param name="commentItem">Comment item.</param>
		/// <returns>The comment asynchronous.</returns>
		private async Task RemoveCommentAsync(LocalsCommentItem commentItem)
		{
			try
			{
				var removedComment = await articleGecoService.RemoveCommentAsync(new ArticleRemoveCommentRequest(commentItem.IdComment));
				
				if (removedComment)
				{
					// The item is removed and the count lowered only when the server reports
					// success; otherwise the list is left unchanged.
					Comments.Remove(commentItem);
					LocalsArticleItem.CountComments--;
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), LocalsArticleItem.TitleContent);
                }
                
            }
			catch (Exception e)
			{				
                log.WriteLine(e);
            }
		}

		/// <summary>
		/// Expands the or contract answer.
		/// </summary>
		/// <param name="localsAnswerItem">Locals answer item.</param>
		private void ExpandOrContractAnswer(LocalsAnswerItem localsAnswerItem)
		{
			if (localsAnswerItem == null)
			{
				return;
			}
			localsAnswerItem.IsExpanded = !localsAnswerItem.IsExpanded;

			// The same item is put back in its own place so the list redraws it with the new
			// expanded state.
			Comments.ReplaceAnswer(localsAnswerItem, localsAnswerItem);
		}

		/// <summary>
		/// Removes the answer asynchronous.
		/// </summary>
		/// <param name="answerItem">Answer item.</param>
		/// <returns>The answer asynchronous.</returns>
		private async Task RemoveAnswerAsync(LocalsAnswerItem answerItem)
		{
			if (answerItem == null)
			{
				return;
			}

			try
			{
				var removedAnswer = await articleGecoService.RemoveAnswerAsync(new ArticleRemoveAnswerRequest(answerItem.IdAnswer));

				if (removedAnswer)
				{
					// The parent is looked up after the answer is removed, so
					// Comments.GetParentComment(answerItem) must still resolve a removed answer
					// for AnswerCount to drop.
					Comments.Remove(answerItem);
					
					// Update answer count of comment
					if (Comments.GetParentComment(answerItem) is LocalsCommentItem parentComment)
					{
						parentComment.AnswerCount--;
					}
                    GoogleAnalyticsService.SetAnalyticsEventArticleDeleteComment(GetTrackUrl(), LocalsArticleItem.TitleContent);
				}
            }
			catch (Exception e)
			{
                log.WriteLine(e);
            }
		}

		/// <summary>
		/// Likes the article asynchronous.
		/// </summary>
		/// <returns>The article asynchronous.</returns>
		private async Task LikeArticleAsync()
		{
			try
			{
				// In advance: iLike and count both can¨t fail
                LocalsArticleItem.ILike = !LocalsArticleItem.ILike;
				// Count follows the new flag: 10 likes and ILike now true gives 11; ILike now
				// false gives 9.
				LocalsArticleItem.CountLikes = LocalsArticleItem.ILike ? LocalsArticleItem.CountLikes + 1 : LocalsArticleItem.CountLikes - 1;

				await articleGecoService.SendLikeAsync(new ArticleLikeRequest(LocalsArticleItem.IdArticle));

                if (LocalsArticleItem.ILike)
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleLike(GetTrackUrl(), LocalsArticleItem.TitleContent);
                }
                else
                {
                    GoogleAnalyticsService.SetAnalyticsEventArticleUnlike(GetTrackUrl(), LocalsArticleItem.TitleContent);
                }
            }
			catch (Exception e)
			{
                log.WriteLine(e);
            }
		}

		/// <summary>
		/// Opens the options comment dialog asynchronous.
		/// </summary>
		/// <returns>The options comment dialog asynchronous.</returns>
		/// <param name="localsArticleCommentItem">Locals article comment item.</param>
		private async Task OpenOptionsCommentDialogAsync(LocalsCommentItem localsArticleCommentItem)
		{
			if (localsArticleCommentItem == null)
			{
				return;
			}

			try
			{
				string option;
				// Cancel colision with footer
				if (Device.RuntimePlatform == Device.Android)
				{
					// Owners can only delete their comment and others can only report it. Answers
					// offer delete only.
					if (localsArticleCommentItem.IsOwner)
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
					if (localsArticleCommentItem.IsOwner)
					{
						option = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_delete);
					}
					else
					{
						option = await AlertUtils.DisplayActionSheet(null, TextResources.cancel, null, TextResources.is_feed_report);
					}
				}

				// The choice is matched by its localized text, so the labels passed to the sheet
				// and these checks must use the same resources.
				if (option == TextResources.is_feed_delete)
				{
					// The confirm dialog is opened on the main thread after the action sheet has
					// closed. Deleting runs fire-and-forget from the Yes handler, and its errors
					// are logged inside RemoveCommentAsync.
					Device.BeginInvokeOnMainThread(async () =>
					{
						EventHandler deleteCommentHandler = (sender, e) =>
						{
							// Fire & forget
							RemoveCommentAsync(localsArticleCommentItem).ConfigureAwait(false);
						};

						await PopupUtils.ShowDialog(Navigation, TextResources.delete, TextResources.inet_articleComments_deleteInfo, TextResources.confirm_yes, TextResources.confirm_no, deleteCommentHandler, null);
					});
				}
				else if (option == TextResources.is_feed_report)
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await NavigateToCommentReportPageAsync(localsArticleCommentItem);
					});
				}
			}
			catch (Exception e)
			{
                log.WriteLine(e);
            }
		}

		/// <summary>
		/// Opens the options answer dialog asynchronous.
		/// </summary>
		/// <returns>The options answer dialog asynchronous.</returns>
		/// <param name="answerItem">Answer item.</param>
		private async Task OpenOptionsAnswerDialogAsync(LocalsAnswerItem answerItem)
		{
			if (answerItem == null)
			{
				return;
			}

			try
			{
				string option;
				// Cancel colision with footer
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
			catch (Exception e)
			{
                log.WriteLine(e);
            }
		}

		/// <summary>
		/// Opens the image asynchronous.
		/// </summary>
		/// <returns>The image asynchronous.</returns>
		/// <param name="imageUrl">Image url.</param>
		/// <param name="galleryMediaItems">Gallery media items.</param>
		public async Task OpenImageAsync(string imageUrl, IList<LocalsMediaItem> galleryMediaItems)
		{
			// One open at a time. The flag is set before the viewer opens and released 500 ms
			// after it returns or fails, so quick repeat taps are dropped. Images and videos share
			// this flag.
			if (mediaIsOpening)
			{
				return;
			}
		
			try
			{
				// Show image viewer page
				var imagesUrls = new List<string>();
				// Only images go into the viewer list, so videos in the same gallery are skipped.
				// A null gallery throws here and is logged.
				foreach (var item in galleryMediaItems)
				{
					if (item.IsImage)
					{
						imagesUrls.Add(item.ImageUrl);
					}
				}

				mediaIsOpening = true;

				var imageViewerService = DependencyService.Get<IImageViewerService>();
				// The platform viewer, when registered, gets the service headers. The fallback
				// carousel page gets only the URLs.
				if (imageViewerService != null)
				{
					imageViewerService.View(imagesUrls, imageUrl, articleGecoService.GetHeaders());
				}
				else
				{
					var carouselImagesPage = new CarouselImagesPage()
					{
						BindingContext = new CarouselImagesViewModel(imagesUrls, imageUrl)
					};
					await RootPage.Instance().ShowModalAsync(carouselImagesPage);
				}
			}
			catch (Exception e)
			{
                log.WriteLine(e);
            }
			finally
			{
				// Anti multiple tap
				await Task.Delay(500);
				mediaIsOpening = false;
			}
		}

		/// <summary>
		/// Opens the video asynchronous.
		/// </summary>
		/// <returns>The video asynchronous.</returns>
		/// <param name="videoUrl">Video url.</param>
		private async Task OpenVideoAsync(string videoUrl)
		{
			if (mediaIsOpening)
			{
				return;
			}

			try
			{          
				mediaIsOpening = true;
				var trackUrl = GetTrackUrl();
                var videoPage = new VideoPage()
				{
					BindingContext = new VideoViewModel(trackUrl)
					{
						VideoParameter = videoUrl
					}
				};
				await RootPage.Instance().ShowModalAsync(videoPage);
			}
			catch (Exception e)
			{
                log.WriteLine(e);
            }
			finally
			{
				// Anti multiple tap
				await Task.Delay(500);
				mediaIsOpening = false;
			}
		}

		/// <summary>
		/// Analytics path for this article. A set FriendlyUrl wins and the title is appended to it.
		/// Otherwise the route lookup result is used; when it comes back unchanged, the article id
		/// in the path is swapped for the title, so "/locals/article/42" with title "News" becomes
		/// "/locals/article/News".
		/// </summary>
		private string GetTrackUrl()
		{
			if (string.IsNullOrEmpty(FriendlyUrl))
			{
				var url = $"/locals/article/{LocalsArticleItem?.IdArticle}";
				var routes = new List<string>() { "/locals" };
				var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, LocalsArticleItem?.TitleContent);
				// Replace runs only with a non-empty id, since String.Replace throws on an empty
				// or null search value.
				if (friendlyUrl.Equals(url) && !string.IsNullOrEmpty(LocalsArticleItem?.IdArticle))
				{
					friendlyUrl = friendlyUrl.Replace(LocalsArticleItem?.IdArticle, LocalsArticleItem?.TitleContent);
				}
				return friendlyUrl;
			}
			return FriendlyUrl + "/" + LocalsArticleItem?.TitleContent;
		}

		/// <summary>
		/// Navigates to comment report page asynchronous.
		/// </summary>
		/// <returns>The to comment report page asynchronous.</returns>
		/// <param name="commentItem">Comment item.</param>
		private async Task NavigateToCommentReportPageAsync(LocalsCommentItem commentItem)
		{
			try
			{
				if (localsReportCommentPage == null)
				{
					localsReportCommentPage = new LocalsReportCommentPage()
					{
						BindingContext = new LocalsReportCommentViewModel()
						{
							Title = Title,
							IdComment = commentItem.IdComment,
						}
					};
				}
				else
				{
					localsReportCommentPage.BindingContext.IdComment = commentItem.IdComment;
				}
				
				await PushAsync(localsReportCommentPage);
			}
			catch (Exception e)
			{
                log.WriteLine(e);
            }
		}

		#endregion

		#region Command handler

		/// <summary>
		/// Refreshs the command handler.
		/// </summary>
		private void RefreshCommandHandler()
		{
			RefreshAsync().ConfigureAwait(false);
		}

		/// <summary>
		/// Sends the answer comment command handler.
		/// </summary>
		/// <param name="commentId">Comment identifier.</param>
		private void SendAnswerCommentCommandHandler(string commentId)
		{
			// The view listens for this message to open the keyboard for an answer to the given
			// comment.
			MessagingCenter.Instance.Send(commentId, OPEN_KEYBOARD_TO_ANSWER_COMMENT);
		}

		/// <summary>
		/// Loads the more comments command handler.
		/// </summary>
		private void LoadMoreCommentsCommandHandler()
		{
			LoadMoreCommentsAsync().ConfigureAwait(false);
		}

		/// <summary>
		/// Loads the more answers command handler.
		/// </summary>
		/// <param name="commentId">Comment identifier.</param>
		private void LoadMoreAnswersCommandHandler(string commentId)
		{
			LoadMoreAnswersAsync(commentId).ConfigureAwait(false);
		}

		/// <summary>
		/// Options the comment command handler.
		/// </summary>
		/// <param name="localsArticleCommentItem">Locals article comment item.</param>
		private void OptionsCommentCommandHandler(LocalsCommentItem localsArticleCommentItem)
		{
			OpenOptionsCommentDialogAsync(localsArticleCommentItem).ConfigureAwait(false);
		}

		/// <summary>
		/// Options the answer command handler.
		/// </summary>
		/// <param name="localsArticleAnswerItem">Locals article answer item.</param>
		private void OptionsAnswerCommandHandler(LocalsAnswerItem localsArticleAnswerItem)
		{
			OpenOptionsAnswerDialogAsync(localsArticleAnswerItem).ConfigureAwait(false);
		}

		/// <summary>
		/// Texts the overflow click command handler.
		/// </summary>
		/// <param name="localsArticleAnswerItem">Locals article answer item.</param>
		private void TextOverflowClickCommandHandler(LocalsAnswerItem localsArticleAnswerItem)
		{
			ExpandOrContractAnswer(localsArticleAnswerItem);
		}

		/// <summary>
		/// Mediates the tapped command handler.
		/// </summary>
		/// <param name="localsMediaItemSelected">Locals media item selected.</param>
		private void MediaTappedCommandHandler(LocalsMediaItemSectionSelection localsMediaItemSelected)
		{
			// Only images and videos open. Other media kinds, or a selection without an item, do
			// nothing.
			if (localsMediaItemSelected?.ImageMediaItemSelected == null)
			{
				return;
			}

			if (localsMediaItemSelected.ImageMediaItemSelected.IsImage)
			{
				OpenImageAsync(localsMediaItemSelected.ImageMediaItemSelected.Url, localsMediaItemSelected.GalleryMediaItems).ConfigureAwait(false);
			}
			else if (localsMediaItemSelected.ImageMediaItemSelected.IsVideo)
			{
				OpenVideoAsync(localsMediaItemSelected.ImageMediaItemSelected.Url).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Mains the media tapped command handler.
		/// </summary>
		private void MainMediaTappedCommandHandler()
		{
			if (LocalsArticleItem?.MainMediaItem?.IsVideo == true)
			{
				OpenVideoAsync(LocalsArticleItem?.MainMediaItem?.Url).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Likes the article command handler.
		/// </summary>
		private void LikeArticleCommandHandler()
		{
			LikeArticleAsync().ConfigureAwait(false);
		}
		#endregion
	}
}
