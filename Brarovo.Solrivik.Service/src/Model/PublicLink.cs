/*
 * Binds a title and URL pair using the same keys as PublicDetailImage.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicLink
    {
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }

    }
}
