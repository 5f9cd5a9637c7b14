/*
 * Pairs a video string with its thumbnail string, read from the "headerVideo" and
 * "headerVideoThumbnail" keys.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingVideoGroup
    {
        [JsonProperty("headerVideo")]
        public string Video { get; set; }


        [JsonProperty("headerVideoThumbnail")]
        public string VideoThumbnail { get; set; }
    }
}
