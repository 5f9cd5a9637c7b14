/*
 * Plays a feed row's video over its thumbnail, with a play mark shown whenever the player isn't
 * playing. Every instance listens for a message carrying a publication id: the one whose FeedItem
 * matches starts, and the active one stops if it doesn't match. All instances share the static
 * ActiveVideo and isMuted. Starting a video stops the previous one, and a mute change reaches the
 * active player at once and any other player when it starts. Taps are only passed on as events.
 */
using System;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.InStories.Model;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Video of a feed row: its thumbnail with a play mark, and the player, which starts when the
    /// feed says this publication is the first one in view (MESSAGING_CENTER_INSTORIES_START_VIDEO).
    /// Only one feed video plays at a time (ActiveVideo); all feed videos share IsMuted.
    /// </summary>
    public class FeedVideoGrid : Grid
    {
        private const string START_VIDEO_MESSAGE = "MESSAGING_CENTER_INSTORIES_START_VIDEO";

        /// <summary>
        /// Starts muted, is shared by every feed video, and keeps its value for as long as the
        /// process runs.
        /// </summary>
        private static bool isMuted = true;

        private readonly VideoPlayer videoPlayer;
        private readonly CachedImage thumbnail;
        private readonly Image playImage;

        /// <summary>
        /// The feed video now playing.
        /// </summary>
        public static FeedVideoGrid ActiveVideo { get; private set; }

        public static bool IsMuted
        {
            get => isMuted;
            set
            {
                isMuted = value;
                if (ActiveVideo != null)
                {
                    // Only the active player changes now; the others take the value when
                    // StartVideo runs.
                    ActiveVideo.videoPlayer.IsMuted = value;
                }
            }
        }

        public event EventHandler OnSingleClickEvent;

        public event EventHandler OnDoubleClickEvent;

        public FeedVideoGrid()
        {
            thumbnail = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                RetryCount = 0,
                LoadingPlaceholder = "img_default_feed.png",
                ErrorPlaceholder = "img_default_feed.png"
            };
            thumbnail.SetBinding(CachedImage.SourceProperty, "VideoItem.Thumbnail.Medium");

            videoPlayer = new VideoPlayer
            {
                Looping = true,
                IsMuted = isMuted
            };
            videoPlayer.SetBinding(VideoPlayer.UrlProperty, "VideoItem.Url");

            playImage = new Image
            {
                Source = "ic_play_button.png",
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
            // Bound to the player's IsPlaying through an inverting converter, so the mark
            // disappears while the video plays.
            playImage.SetBinding(IsVisibleProperty, new Binding(nameof(VideoPlayer.IsPlaying), source: videoPlayer, converter: new Comun.Converter.InverseBooleanConverter()));

            // The order sets the layers: thumbnail at the bottom, player over it, play mark on
            // top.
            Children.Add(thumbnail);
            Children.Add(videoPlayer);
            Children.Add(playImage);

            var singleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            singleTap.Tapped += (sender, e) => OnSingleClickEvent?.Invoke(this, e);
            var doubleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
            doubleTap.Tapped += (sender, e) => OnDoubleClickEvent?.Invoke(this, e);
            // The double tap is registered before the single tap.
            GestureRecognizers.Add(doubleTap);
            GestureRecognizers.Add(singleTap);

            MessagingCenter.Instance.Subscribe<string>(this, START_VIDEO_MESSAGE, OnStartVideo);
        }

        public void StartVideo()
        {
            // The previous video is stopped first, so only one feed video plays; calling again on
            // the active video doesn't stop it.
            if (ActiveVideo != null && ActiveVideo != this)
            {
                ActiveVideo.StopVideo();
            }

            ActiveVideo = this;
            videoPlayer.IsMuted = isMuted;
            videoPlayer.StartVideo();
        }

        public void StopVideo()
        {
            videoPlayer.StopVideo();
            // ActiveVideo is cleared only when it is this grid, so stopping another video leaves
            // the active one recorded.
            if (ActiveVideo == this)
            {
                ActiveVideo = null;
            }
        }

        /// <summary>
        /// Starts when the message names this row's publication, stops otherwise.
        /// </summary>
        private void OnStartVideo(string idFeed)
        {
            // For id "42", only a row whose FeedItem has a video and IdFeed "42" starts, and the
            // previously active row stops. A row that is neither matching nor active does nothing.
            if (BindingContext is FeedItem feedItem && feedItem.HasVideo && feedItem.IdFeed == idFeed)
            {
                StartVideo();
            }
            else if (ActiveVideo == this)
            {
                StopVideo();
            }
        }
    }
}
