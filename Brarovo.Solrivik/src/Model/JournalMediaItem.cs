using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class JournalMediaItem : ObservableObject
    {
        #region Properties

        /// <summary>
        /// IsVideo
        /// </summary>
        public bool IsVideo { get; private set; }

        /// <summary>
        /// IsImage
        /// </summary>
        public bool IsImage { get; private set; }

        /// <summary>
        /// IsAudio
        /// </summary>
        public bool IsAudio { get; private set; }

        /// <summary>
        /// IdImage
        /// </summary>
        public string IdImage
        {
            get => this.idImage;
            set => this.SetProperty(ref this.idImage, value);
        }

        /// <summary>
        /// Width
        /// </summary>
        public int Width
        {
            get => this.width;
            set => this.SetProperty(ref this.width, value);
        }

        /// <summary>
        /// Height
        /// </summary>
        public int Height
        {
            get => this.height;
            set => this.SetProperty(ref this.height, value);
        }

        /// <summary>
        /// Ratio
        /// </summary>
        public float Ratio
        {
            get => this.ratio;
            set => this.SetProperty(ref this.ratio, value);
        }

        /// <summary>
        /// IsVertical
        /// </summary>
        public bool IsVertical
        {
            get => this.isVertical;
            set => this.SetProperty(ref this.isVertical, value);
        }

        /// <summary>
        /// ImageUrl
        /// </summary>
        public string ImageUrl
        {
            get => this.imageUrl;
            set => this.SetProperty(ref this.imageUrl, value);
        }

        /// <summary>
        /// Url
        /// </summary>
        public string Url
        {
            get => this.url;
            set => this.SetProperty(ref this.url, value);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Only the two addresses are set here, with no size, ratio or orientation derived.
        /// </summary>
        private JournalMediaItem(string url, string imageUrl)
        {
            this.Url = url;
            this.ImageUrl = imageUrl;
        }

        private JournalMediaItem(Media image, bool isVideo, bool isAudio = false)
        {
            // Both the factory methods and later refreshes go through Reload, so they fill the
            // same fields.
            this.Reload(image, isVideo, isAudio);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Reload image data
        /// </summary>
        /// <param name="image"></param>
        /// <param name="isVideo"></param>
        /// <param name="isAudio"></param>
        public void Reload(Media image, bool isVideo, bool isAudio)
        {
            // A null media leaves every current value unchanged.
            if (image == null) return;

            this.IdImage = image.Id;
            this.Url = RouterUtils.GetGraphQLUrlImage(image.Url);
            // A width of zero from the media is treated as missing and replaced by the screen
            // width, which also keeps the ratio below from dividing by zero.
            this.Width = image.Width == 0 ? Globals.ScreenWidth : image.Width;
            // The height falls back to the screen width too, so media with no size becomes square,
            // e.g. 0×0 gives ScreenWidth×ScreenWidth and a ratio of 1.
            this.Height = image.Height == 0 ? Globals.ScreenWidth : image.Height;
            // Both sides are cast so the division keeps its fraction, e.g. 1080/1920 gives 0.5625
            // rather than 0.
            this.Ratio = (float)this.Width / (float)this.Height;
            // A square item (ratio exactly 1) counts as not vertical.
            this.IsVertical = this.Ratio < 1;
            this.IsVideo = isVideo;
            this.IsImage = !isVideo;
            this.IsAudio = isAudio;
            // ImageUrl must be set after Url, because it copies the address already routed through
            // RouterUtils.
            this.ImageUrl = this.Url;
            if (this.IsVideo)
            {
                // A video's preview address is the media address with "&thumb=0" appended to its
                // query string.
                this.ImageUrl = this.Url + "&thumb=0";
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Both sides start at the screen width, so items built from stored addresses keep a square
        /// size until they are reloaded.
        /// </summary>
        int width = Globals.ScreenWidth, height = Globals.ScreenWidth;
        private string idImage;
        private float ratio;
        private bool isVertical;
        private string imageUrl;
        private string url;
        #endregion

        #region Static methods
        /// <summary>
        /// DAO
        /// </summary>
        /// <param name="url"></param>
        /// <param name="imageUrl"></param>
        /// <param name="isVideo"></param>
        /// <param name="isImage"></param>
        /// <param name="isAudio"></param>
        public static JournalMediaItem CreateJournalFromDAO(string url, string imageUrl, bool isVideo, bool isImage, bool isAudio) => new JournalMediaItem(url, imageUrl) { IsVideo = isVideo, IsImage = isImage, IsAudio = isAudio };

        /// <summary>
        /// Create and initialise a new image journal from image
        /// </summary>
        /// <param name="image"></param>
        public static JournalMediaItem CreateJournalImageMediaItem(Media image) => new JournalMediaItem(image, false);

        /// <summary>
        /// Create and initialise a new video journal from image
        /// </summary>
        /// <param name="image"></param>
        public static JournalMediaItem CreateJournalVideoMediaItem(Media image) => new JournalMediaItem(image, true);

        /// <summary>
        /// Create and initialise a new audio journal from image
        /// </summary>
        /// <param name="image"></param>
        public static JournalMediaItem CreateJournalAudioMediaItem(Media image) => new JournalMediaItem(image, false, true);
        #endregion
    }
}
