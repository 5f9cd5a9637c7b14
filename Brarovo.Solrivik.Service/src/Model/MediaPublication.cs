/*
 * Extends Publication with a gallery of raw byte arrays, a media type and optional request
 * headers, all serialized under Newtonsoft.Json names, while the base constructor stamps the date.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class MediaPublication : Publication
    {
        [JsonProperty("gallery")]
        public List<byte[]> Gallery { get; set; }

        [JsonProperty("mediaType")]
        public string MediaType { get; set; }

        [JsonProperty("requestHeaders")]
        public Dictionary<string, string> RequestHeaders { get; set; }

        public MediaPublication(List<byte[]> gallery, string mediaType, string screenName, string comment, IEnumerable<GecoUser> notifiedUsers, Dictionary<string, string> headersRequest = null)
            : base(screenName, comment, notifiedUsers)
        {
            this.MediaType = mediaType;
            this.RequestHeaders = headersRequest;
            // A null gallery becomes an empty list, so Gallery is not null after construction,
            // while the headers stay null when not given.
            Gallery = gallery == null ? new List<byte[]>() : gallery;
        }
    }
}
