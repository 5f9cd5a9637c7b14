/*
 * Publication that also carries media bytes, an optional gallery and request headers.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    public class MediaPublication : Publication
    {
        [JsonProperty("media")]
        public byte[] Media { get; set; }

        [JsonProperty("gallery")]
        public List<byte[]> Gallery { get; set; }

        [JsonProperty("mediaType")]
        public string MediaType { get; set; }

        [JsonProperty("requestHeaders")]
        public Dictionary<string, string> RequestHeaders { get; set; }
        public bool HasGallery { get; set; }

        public MediaPublication(byte[] media, string mediaType, string screenName, string comment, IEnumerable<GecoUser> notifiedUsers, Dictionary<string, string> headersRequest, List<byte[]> gallery) : base(screenName, comment, notifiedUsers)
        {
            Media = media;
            this.MediaType = mediaType;
            this.RequestHeaders = headersRequest;
            // Gallery is never left null by this constructor; a null argument becomes an empty
            // list.
            this.Gallery = (gallery == null) ? new List<byte[]>() : gallery;
            // HasGallery is true only for a non-null gallery with at least one item. Both null and
            // an empty list give false.
            if((gallery != null) && gallery.Any())
            {
                this.HasGallery = true;
            } else
            {
                this.HasGallery = false;
            }
        }
    }
}
