/*
 * Holds two report records: a comment report made of an entity id and text, and a content report
 * that also carries its own id and a status string.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ReportComment
    {
        [JsonProperty("entityId")]
        public string EntityId { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }
    }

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
