/*
 * JSON model of a content report: its id, the content id, its text and its status as a string.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;

    public class ReportContent
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("contentId")]
        public string ContentId { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
