/*
 * Backs a screen for editing the text of a feed item that has already been published. The item's
 * comment is copied into a separate CommentItem that the view edits, and the mention and cursor
 * commands forward to it. Publishing sends either a gallery edit request or a single-content edit
 * request to the publish service and broadcasts the response under "FEED_EDITED_RESULT". A failure
 * logs the error and shows a popup, and a success closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{

	public class ISFeedEditViewModel : ISBaseViewModel
	{

		public ICommand PublishCommand { get; set; }

		public ICommand MentionedTappedCommand { private set; get; }

		public ICommand CursorChangedCommand { private set; get; }

		FeedItem feedItem;
		public FeedItem FeedItem
		{
			get { return feedItem; }
			set
			{
				SetProperty(ref feedItem, value);
				if (feedItem != null)
				{
					// Every non-null assignment replaces CommentItem with a new one seeded from
					// the item's comment, which discards any unsaved edits.
					CommentItem = new CommentItem { Comment = feedItem.Comment};
				}
			}
		}

		CommentItem commentItem;
		public CommentItem CommentItem { 
			get { return commentItem; }
			set { SetProperty(ref commentItem, value);}
		}

		private readonly IPublishService publishService = DependencyService.Get<IPublishService>();

		/// <summary>
		/// Only creates the commands. The public constructor chains here so the commands exist
		/// before FeedItem is set.
		/// </summary>
		private ISFeedEditViewModel()
		{
			PublishCommand = new Command(OnPublishCommandHandler);

			CursorChangedCommand = new Command(CursorChangedCommandHandler);
			MentionedTappedCommand = new Command<object>(MentionedTappedCommandHandler);
		}

		public ISFeedEditViewModel(FeedItem feedItem) : this()
		{
			FeedItem = feedItem;

			// This runs after FeedItem is assigned because the setter is what creates CommentItem.
			// It appends one space unless the comment is empty or already ends in whitespace, so
			// "Hola" becomes "Hola " and "Hola " stays as it is.
			if(!feedItem.Comment.Equals("") && !Char.IsWhiteSpace(FeedItem.Comment, FeedItem.Comment.Length-1))
            {
				CommentItem.Comment = FeedItem.Comment + " ";
            }
		}

		void OnPublishCommandHandler()
        {
			// The task is not awaited, so the command returns at once and errors are handled
			// inside FeedItemEditAsync.
			FeedItemEditAsync().ConfigureAwait(false);
		}

		void MentionedTappedCommandHandler(object selectedMention)
        {
			CommentItem.MentionSelected(selectedMention);
			FeedItem.AddMentioned(selectedMention);
		}

		void CursorChangedCommandHandler()
        {
			CommentItem.ForceHideMention();
		}

		public async Task FeedItemEditAsync()
        {
			bool failed = false;
			try
			{
				if (feedItem.HasGallery)
				{

					List<string> idImages = new List<string>();

					foreach (ImageItem img in feedItem.GalleryImage)
					{
						idImages.Add(img.IdImage);
					}

					EditPublishGalleryRequest request = new EditPublishGalleryRequest(
						feedItem.IdFeed,
						CommentItem.Comment,
						idImages,
						feedItem.DefaultLanguage,
						feedItem.PublishDate);

					MessagingCenter.Instance.Send<FeedPublishResponse>(await publishService.EditPublishGalleryAsync(request), "FEED_EDITED_RESULT");

				}
				else
				{

					// Uses the image id when one exists and falls back to the video id otherwise.
					string idContent = feedItem.ImageItem != null && feedItem.ImageItem.IdImage != null ? feedItem.ImageItem.IdImage : feedItem.VideoItem?.IdVideo;

					EditPublishRequest request = new EditPublishRequest(
						feedItem.IdFeed,
						CommentItem.Comment,
						idContent,
						feedItem.DefaultLanguage,
						feedItem.PublishDate);

					MessagingCenter.Instance.Send<FeedPublishResponse>(await publishService.EditPublishAsync(request), "FEED_EDITED_RESULT");

				}
			}
			catch (Exception e)
            {
				log.WriteLine(e);
				// Keeps the page open after the error popup.
				failed = true;
				await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.popup_description_error_backend_connection, TypePopupEnum.ERROR);
            }

			finally
			{
				// The finally block closes the screen after success, but only
				// when something is on the navigation stack.
				if(!failed && Navigation.NavigationStack.Any())
                {
					await Navigation.PopAsync(false);
				}
			}
		}
	}
}
