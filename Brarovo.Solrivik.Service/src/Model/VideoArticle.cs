/*
 * A video item whose Video property is a plain string from the "video" key, not a Video object;
 * ResourcePrimKey is an int here, whereas MorelessOfferSlr uses a long.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class VideoArticle
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("video")]
        public string Video { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("comentarios")]
        public bool Comments { get; set; }

        [JsonProperty("resourcePrimKey")]
        public int ResourcePrimKey { get; set; }
    }
}
