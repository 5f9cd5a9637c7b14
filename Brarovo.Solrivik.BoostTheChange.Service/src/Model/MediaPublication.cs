/*
 * A Publication that carries image bytes, a media type and optional request headers, serialized
 * together with the base screen name, date and description.
 */
using System.Collections.Generic;

using Brarovo.Solrivik.Comun.Utils;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class MediaPublication : Publication
    {
        [JsonProperty("image")]
        public byte[] Image { get; set; }

        [JsonProperty("mediaType")]
        public string MediaType { get; set; }

        [JsonProperty("requestHeaders")]
        public Dictionary<string, string> RequestHeaders { get; set; }

        public MediaPublication(byte[] image, string mediaType, string screenName, string description, Dictionary<string, string> headersRequest = null) : base(screenName, description)
        {
            MediaType = mediaType;
            RequestHeaders = headersRequest;
            // A null image becomes an empty array, so Image is not null right after construction;
            // headers may stay null.
            Image = image == null ? new byte[0] : image;
        }
    }
}
