/*
 * Binds a video block: a preview image URL, a video URL and a clear-background flag that reads
 * false when absent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicVideo
    {
        [JsonProperty("image")]
        public string ImageUrl { get; set; }
        [JsonProperty("hasClearBackground")]
        public bool HasClearBackground { get; set; }
        [JsonProperty("videoUrl")]
        public string VideoUrl { get; set; }
    }
}
