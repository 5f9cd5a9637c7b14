using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// An image of a content field with its size; without a size from the server it is a square as
    /// wide as the screen.
    /// </summary>
    public class ImageItem : ObservableObject
    {
        private string url;
        private int width = Globals.ScreenWidth;
        private int height = Globals.ScreenWidth;
        private float ratio = 1;

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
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

        /// <summary>
        /// A null media leaves the defaults and a null Url.
        /// </summary>
        public ImageItem(Media media)
        {
            if (media == null)
            {
                return;
            }

            Url = media.Url.GetGraphQLUrlImage();
            if (media.Width > 0 && media.Height > 0)
            {
                Width = media.Width;
                Height = media.Height;
            }
            Ratio = (float)Width / (float)Height;
        }

        /// <summary>
        /// The width the image takes when drawn across the given width.
        /// </summary>
        public float GetResizedWidth(int width)
        {
            return width;
        }

        /// <summary>
        /// The height the image takes when drawn at the given width, keeping its ratio.
        /// </summary>
        public float GetResizedHeight(int width)
        {
            return width / Ratio;
        }
    }
}
