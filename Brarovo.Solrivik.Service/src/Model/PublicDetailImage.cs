/*
 * Binds a title and URL pair read from the "title" and "url" keys.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicDetailImage
    {
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
