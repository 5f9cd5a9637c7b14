/*
 * Response shape for a custom template article: title, subtitle, date and id strings, a comments
 * flag, and a resource key. The page parts arrive under content, style and script and bind to
 * Html, Css and Script. Date is kept as the string sent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class CustomTemplate
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("comentarios")]
        public bool Comentarios { get; set; }

        [JsonProperty("resourcePrimKey")]
        public long ResourcePrimKey { get; set; }

        [JsonProperty("content")]
        public string Html { get; set; }

        [JsonProperty("style")]
        public string Css { get; set; }

        [JsonProperty("script")]
        public string Script { get; set; }
    }
}
