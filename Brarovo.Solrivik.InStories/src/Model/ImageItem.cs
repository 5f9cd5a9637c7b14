/*
 * Turns a service image into a bindable item that views use to size and show a picture. Reload
 * copies the id, converts the URL with GetGraphQLUrlImage, keeps one ThumbnailItem in step with
 * that URL, and derives the size, ratio and orientation from the server's dimensions. When those
 * dimensions are missing, the item falls back to a square as wide as the screen. GetResizedHeight
 * reads the Ratio that Reload stored.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Service.Model;

namespace Brarovo.Solrivik.InStories.Model
{
    public class ImageItem : ObservableObject
    {
        #region Properties
        private string idImage;
        private string url;
        private ThumbnailItem thumbnail;
        /// <summary>
        /// Until Reload finds real dimensions, the item is a screen-wide square with a Ratio of 1.
        /// </summary>
        private int width = Globals.ScreenWidth;
        private int height = Globals.ScreenWidth;
        private float ratio = 1;
        private bool isVertical;
        private bool dimensionsReal;

        public string IdImage
        {
            get => idImage;
            set => SetProperty(ref idImage, value);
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

        /// <summary>
        /// Width divided by height.
        /// </summary>
        public float Ratio
        {
            get => ratio;
            set => SetProperty(ref ratio, value);
        }

        public bool IsVertical
        {
            get => isVertical;
            set => SetProperty(ref isVertical, value);
        }

        /// <summary>
        /// True when the server sent the image's size; otherwise the item is a square as wide as
        /// the screen.
        /// </summary>
        public bool DimensionsReal
        {
            get => dimensionsReal;
            set => SetProperty(ref dimensionsReal, value);
        }
        #endregion

        public ImageItem(Image image)
        {
            Reload(image);
        }

        /// <summary>
        /// A null image leaves the item unchanged.
        /// </summary>
        public void Reload(Image image)
        {
            if (image == null)
                return;

            IdImage = image.Id;
            Url = image.Url.GetGraphQLUrlImage();
            // After the first load the existing thumbnail is reloaded in place rather than
            // replaced, so views bound to it keep the same object.
            if (Thumbnail == null)
                Thumbnail = new ThumbnailItem(Url);
            else
                Thumbnail.Reload(Url);

            // Both sides must be positive to count as real. For example, 1080 by 1350 gives a
            // Ratio of 0.8, so the image is vertical, while 1080 by 0 falls back to the square.
            DimensionsReal = image.Width > 0 && image.Height > 0;
            Width = DimensionsReal ? image.Width : Globals.ScreenWidth;
            Height = DimensionsReal ? image.Height : Globals.ScreenWidth;
            Ratio = (float)Width / (float)Height;
            IsVertical = Ratio < 1;
        }

        /// <summary>
        /// The height the image takes when drawn at the given width, keeping its ratio.
        /// </summary>
        public float GetResizedHeight(int width)
        {
            // Divides by the stored ratio. For example, a width of 400 at a Ratio of 0.8 gives
            // 500.
            return width / Ratio;
        }
    }
}
