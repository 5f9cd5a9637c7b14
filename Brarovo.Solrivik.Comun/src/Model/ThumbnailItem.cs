/*
 * Holds three size variants of a media url as observable properties, so each assignment goes
 * through SetProperty and can raise a change notification. For images, the sizes come from
 * appending a thumb parameter to the url; for any other media type, the url is reused unchanged
 * for all three.
 */
namespace Brarovo.Solrivik.Comun.Model
{
    public class ThumbnailItem : ObservableObject
    {

        private string original;
        private string medium;
        private string small;

        public string Original
        {
            set { this.SetProperty(ref this.original, value); }
            get { return this.original; }
        }

        public string Medium
        {
            set { this.SetProperty(ref this.medium, value); }
            get { return this.medium; }
        }

        public string Small
        {
            set { this.SetProperty(ref this.small, value); }
            get { return this.small; }
        }

        public ThumbnailItem(string url)
        {
            Reload(url);
        }

        public ThumbnailItem(string url, BaseMediaItem.MediaTypeEnum type)
        {
            Reload(url, type);
        }

        /// <summary>
        /// Only images have thumbnails; a video's or a GIF's url is kept in all three sizes.
        /// </summary>
        public void Reload(string url, BaseMediaItem.MediaTypeEnum type)
        {
            if (type == BaseMediaItem.MediaTypeEnum.Image)
            {
                Reload(url);
            }
            else if (!string.IsNullOrEmpty(url))
            {
                // An empty or null non-image url leaves the previous values in place.
                this.Original = this.Medium = this.Small = url;
            }
        }

        public void Reload(string url)
        {
            // An empty or null url leaves the previous values in place.
            if(string.IsNullOrEmpty(url)){ return; }

            // Appends with an ampersand, so the result is a well-formed query only if url already
            // has one; e.g. x?id=5 gives x?id=5&thumb=0, &thumb=1 and &thumb=2.
            this.Original = url + "&thumb=0";
            this.Medium = url + "&thumb=1";
            this.Small = url + "&thumb=2";
        }
    }
}
