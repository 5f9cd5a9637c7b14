/*
 * Turns a service video into a bindable item carrying its URL, thumbnail, size and orientation.
 * Reload replaces each missing dimension with the screen width and keeps one ThumbnailItem built
 * from the converted URL. IsOldBrowser is passed in by the caller rather than read from the video.
 * GetResizedHeight derives the displayed height from the stored width and height each time it is
 * called.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Service.Model;

namespace Brarovo.Solrivik.InStories.Model
{
    public class VideoItem : ObservableObject
    {
        #region Properties
        private string idVideo;
        private string url;
        private ThumbnailItem thumbnail;
        private int width = Globals.ScreenWidth;
        private int height = Globals.ScreenWidth;
        private bool isVertical;
        private bool isOldBrowser;

        public string IdVideo
        {
            get => idVideo;
            set => SetProperty(ref idVideo, value);
        }

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public ThumbnailItem Thumbnail
        {
            get => thumbnail;
            set => SetProperty(ref thumbnail, value);
        }

        public int Width
        {
            get => width;
            set => SetProperty(ref width, value);
        }

        public int Height
        {
            get => height;
            set => SetProperty(ref height, value);
        }

        public bool IsVertical
        {
            get => isVertical;
            set => SetProperty(ref isVertical, value);
        }

        /// <summary>
        /// Set for posts published before the app recorded videos itself (see FeedItem).
        /// </summary>
        public bool IsOldBrowser
        {
            get => isOldBrowser;
            set => SetProperty(ref isOldBrowser, value);
        }
        #endregion

        public VideoItem(Video video, bool isOldBrowser)
        {
            Reload(video, isOldBrowser);
        }

        /// <summary>
        /// A null video leaves the item unchanged.
        /// </summary>
        public void Reload(Video video, bool isOldBrowser)
        {
            if (video == null)
                return;

            IdVideo = video.Id;
            // The flag is stored even though the video itself carries no such value.
            IsOldBrowser = isOldBrowser;
            Url = video.Url.GetGraphQLUrlImage();
            // After the first load the thumbnail is reloaded in place, so views bound to it keep
            // the same object.
            if (Thumbnail == null)
                Thumbnail = new ThumbnailItem(Url);
            else
                Thumbnail.Reload(Url);

            // Each side falls back on its own. A video 720 wide with a height of 0 becomes 720 by
            // the screen width.
            Width = video.Width > 0 ? video.Width : Globals.ScreenWidth;
            Height = video.Height > 0 ? video.Height : Globals.ScreenWidth;
            // A square video counts as not vertical.
            IsVertical = Height > Width;
        }

        /// <summary>
        /// The height the video takes at the given width (the screen width when null), keeping its
        /// ratio; ratio returns width divided by height.
        /// </summary>
        public int GetResizedHeight(int? width, out float ratio)
        {
            // For example, a 720 by 1280 video gives a ratio of 0.5625. With a null width and a
            // screen width of 360 it returns 640; results with a fraction are truncated by the
            // cast.
            ratio = (float)Width / (float)Height;
            return (int)((width ?? Globals.ScreenWidth) / ratio);
        }
    }
}
