/*
 * Derives the playable video address and a thumbnail address from one content URL. A null URL
 * leaves both null.
 */
using System.Text.RegularExpressions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Model item for an inquieto content video
    /// </summary>
    public class InquietosVideoItem : ObservableObject
    {

        public string UrlThumbnail
        {
            get => urlThumbnail;
            set => SetProperty(ref urlThumbnail, value);
        }
        private string urlThumbnail;

        public string UrlVideo
        {
            get => urlVideo;
            set => SetProperty(ref urlVideo, value);
        }
        private string urlVideo;

        public InquietosVideoItem(string url)
        {
            if (url == null) return;

            // Every whitespace character is removed before the site ID is inserted, so "a b\tc"
            // becomes "abc".
            string urlVideo = Regex.Replace(url, @"\s", "");

            UrlVideo = RouterUtils.InsertSiteIdGraphQLUrlsContent(urlVideo, SiteHeadersGlobals.InetValue);
            // The thumbnail is built from the original URL, whitespace kept and without the site
            // ID, by appending "&thumb=0".
            UrlThumbnail = url + "&thumb=0";
        }
    }
}
