/*
 * Builds media entries for images or videos only through the two factory methods, since the
 * constructor is private. Both factories normalize the URL with GetGraphQLUrlImage and set the
 * flags that mark which kind the entry is.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Model
{
    public class SAMediaItem : ObservableObject
    {
        public bool IsVideo { get; private set; }
        public bool IsImage { get; private set; }

        private string imageUrl;
        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }

        private string url;
        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        private SAMediaItem(string url, string imageUrl)
        {
            Url = url;
            ImageUrl = imageUrl;
        }

        public static SAMediaItem CreateSAImageMediaItem(string url)
        {
            url = RouterUtils.GetGraphQLUrlImage(url);
            // For an image, the playback URL and the thumbnail URL are the same normalized
            // address.
            return new SAMediaItem(url, url)
            {
                IsVideo = false,
                IsImage = true
            };
        }

        public static SAMediaItem CreateSAVideoMediaItem(string url)
        {
            url = RouterUtils.GetGraphQLUrlImage(url);
            // For a video, Url gets the SA site id inserted, while ImageUrl appends "&thumb=0" to
            // the normalized address. Because that parameter starts with "&", the address is
            // expected to carry a query string already.
            return new SAMediaItem(RouterUtils.InsertSiteIdGraphQLUrlsContent(url, SiteHeadersGlobals.SAValue), url + "&thumb=0")
            {
                IsVideo = true,
                IsImage = false
            };
        }
    }
}
