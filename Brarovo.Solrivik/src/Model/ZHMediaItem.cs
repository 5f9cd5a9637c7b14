/*
 * Describes one gallery entry, image or video, with a URL to open and a URL for its preview image.
 * Instances come only from the two factory methods, which run the raw path through RouterUtils and
 * set the matching type flags.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Model
{
    public class ZHMediaItem : ObservableObject
    {
        private string imageUrl;
        private string url;
        
        public bool IsVideo { get; private set; }
        public bool IsImage { get; private set; }
        
        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }
        
        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }
        
        /// <summary>
        /// Private so IsVideo and IsImage are set only by the factories, which always set exactly
        /// one of them.
        /// </summary>
        private ZHMediaItem(string url, string imageUrl)
        {
            Url = url;
            ImageUrl = imageUrl;
        }

        public static ZHMediaItem CreateZHImageMediaItem(string url)
        {
            url = RouterUtils.GetGraphQLUrlImage(url);
            // For images, the routed URL serves as both the target and the preview.
            return new ZHMediaItem(url, url) {
                IsVideo = false,
                IsImage = true
            };
        }

        public static ZHMediaItem CreateZHVideoMediaItem(string url)
        {
            url = RouterUtils.GetGraphQLUrlImage(url);
            // The playback URL gets the ZH site id inserted, while the preview uses the routed URL
            // plus "&thumb=0" without the site id.
            string urlWithSiteId = RouterUtils.InsertSiteIdGraphQLUrlsContent(url, SiteHeadersGlobals.ZHValue);
            return new ZHMediaItem(urlWithSiteId, url + "&thumb=0") {
                IsVideo = true,
                IsImage = false
            };
        }
    }
}
