/*
 * Sends one publication whose kind depends on the constructor used: a recorded video, more than
 * one photo, or a single photo. Tapped mentions are collected while the caption is edited.
 * PublishAsync announces FEED_PUBLISHING and resets navigation to the feed page before it awaits
 * the upload, so the outcome is reported through MessagingCenter after this page is gone. IsBusy
 * is set for the whole publish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Last step of publishing: the caption (with mentions and hashtags) of one photo, several
    /// photos or a video, then the publication. Publishing runs in the background while the
    /// feed shows its progress (FEED_PUBLISHING, then FEED_PUBLISHED_RESULT or
    /// FEED_PUBLISHING_FAILED).
    /// </summary>
    public class ISPublishCommentPhotoViewModel : ISBaseViewModel
    {
        private const string IMAGE_MIME_TYPE = "image/jpeg";
        private const string VIDEO_MIME_TYPE = "video/mp4";

        private readonly IPublishService publishService = DependencyService.Get<IPublishService>();
        /// <summary>
        /// Null in video mode, so IsMultiImage is false there and only HasVideo chooses the upload.
        /// </summary>
        private readonly List<byte[]> photos;
        private readonly string videoPath;
        private readonly List<GecoUserItem> mentionedUsers = new List<GecoUserItem>();

        #region Properties
        private CommentItem commentItem = new CommentItem();

        public CommentItem CommentItem
        {
            get => commentItem;
            set => SetProperty(ref commentItem, value);
        }

        /// <summary>
        /// Only the VideoData constructor sets videoPath.
        /// </summary>
        public bool HasVideo => videoPath != null;

        /// <summary>
        /// One photo gives false and the single-photo upload; three photos give true and the
        /// gallery upload. In video mode photos is null, so this is false.
        /// </summary>
        public bool IsMultiImage => photos != null && photos.Count > 1;

        public ImageSource ImageSourcePublish { get; }

        public IList<ImageSource> ImagesSourcePublish { get; }

        public string VideoUrl => videoPath;

        public bool HorizontallyFlipped { get; }

        public DeviceRealOrientation LastOrientation { get; } = DeviceRealOrientation.Portrait;

        public double ImageWidth => Globals.ScreenWidth;
        #endregion

        #region Commands
        public ICommand PublishCommand { get; }
        public ICommand MentionedTappedCommand { get; }
        public ICommand CursorChangedCommand { get; }
        #endregion

        private ISPublishCommentPhotoViewModel()
        {
            // PublishAsync starts without being awaited. Its IsBusy check drops a second tap while
            // a publish is running.
            PublishCommand = new Command(() => PublishAsync().ConfigureAwait(false));
            MentionedTappedCommand = new Command<object>(MentionedTappedCommandHandler);
            CursorChangedCommand = new Command(() => CommentItem.ForceHideMention());
        }

        /// <summary>
        /// A single photo becomes a one-item list, so Count is 1, IsMultiImage is false and
        /// PublishAsync sends photos[0].
        /// </summary>
        public ISPublishCommentPhotoViewModel(byte[] photo) : this(new List<byte[]> { photo })
        {
        }

        public ISPublishCommentPhotoViewModel(List<byte[]> photos) : this()
        {
            this.photos = photos;
            // Each load opens a fresh MemoryStream over the bytes, so the image can be read more
            // than once. An empty list leaves no preview.
            ImageSourcePublish = photos.Count > 0 ? ImageSource.FromStream(() => new MemoryStream(photos[0])) : null;
            ImagesSourcePublish = photos.Select(p => ImageSource.FromStream(() => new MemoryStream(p))).ToList();
        }

        public ISPublishCommentPhotoViewModel(VideoData videoData) : this()
        {
            videoPath = videoData.Path;
            HorizontallyFlipped = videoData.NeedHorizontallyFlipped;
            LastOrientation = videoData.LastOrientation;
            ImagesSourcePublish = new List<ImageSource>();
        }

        private void MentionedTappedCommandHandler(object mention)
        {
            // Only user items are recorded, and each only once, but every mention object is still
            // passed to CommentItem below.
            if (mention is GecoUserItem user && mentionedUsers.All(u => u.IdGecoUser != user.IdGecoUser))
            {
                mentionedUsers.Add(user);
            }
            CommentItem.MentionSelected(mention);
        }

        private async Task PublishAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The @name check below is a substring match on this text, so a user named ana is kept
            // when the caption holds @anabel.
            string text = CommentItem.Comment ?? string.Empty;
            // Only the users still named in the text are notified.
            var notifiedUsers = mentionedUsers.Where(u => text.Contains("@" + u.UserName))
                                              .Select(u => new GecoUser { Id = u.IdGecoUser, UserName = u.UserName })
                                              .ToList();

            MessagingCenter.Instance.Send<string>(text, "FEED_PUBLISHING");
            // Navigation happens before the upload starts, so the upload continues after this page
            // has left the stack.
            await ISRootPage.ResetCurrentNavigationStackAndNavigateToAsync(typeof(ISFeedPage));

            try
            {
                FeedPublishResponse response;
                // Retry modal and toast are off, and popups and backend exception handling are
                // avoided. Any exception the call throws is logged below and sent as
                // FEED_PUBLISHING_FAILED.
                var serviceConfiguration = new ServiceConfiguration
                {
                    RetryModal = false,
                    RetryToast = false,
                    AvoidPopupException = true,
                    AvoidBackendExceptionHandling = true
                };

                // Video is checked first, then more than one photo. Anything else takes the
                // single-photo call on photos[0].
                if (HasVideo)
                {
                    // The whole video file is read into memory here, and a missing file throws
                    // into the catch below.
                    response = await publishService.AddPublishAsync(new PublishRequest(text), File.ReadAllBytes(videoPath), VIDEO_MIME_TYPE, notifiedUsers, serviceConfiguration);
                }
                else if (IsMultiImage)
                {
                    response = await publishService.AddPublishGalleryAsync(new PublishGalleryRequest(text, photos.Count), photos, IMAGE_MIME_TYPE, notifiedUsers, serviceConfiguration);
                }
                else
                {
                    response = await publishService.AddPublishAsync(new PublishRequest(text), photos[0], IMAGE_MIME_TYPE, notifiedUsers, serviceConfiguration);
                }

                MessagingCenter.Instance.Send<FeedPublishResponse>(response, "FEED_PUBLISHED_RESULT");
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                MessagingCenter.Instance.Send<Exception>(ex, "FEED_PUBLISHING_FAILED");
            }
            finally
            {
                // Reset in finally, so a failed publish does not leave IsBusy set and block the
                // next one.
                IsBusy = false;
            }
        }
    }
}
