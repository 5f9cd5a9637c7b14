/*
 * Header content for the solidarity page, returned by ISolidarityService.GetInitialTextAsync;
 * unlike Solidarity it has no comment count and holds its text under "content" rather than
 * "cuerpo".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SolidarityHead
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("comentarios")]
        public bool Comments { get; set; }

        [JsonProperty("resourcePrimKey")]
        public int ResourcerPrimKey { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }
    }
}
