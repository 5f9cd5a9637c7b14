/*
 * JSON model of a report on a comment: the entity id and the report text.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;

    public class ReportComment
    {
        [JsonProperty("entityId")]
        public string EntityId { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }
    }
}
