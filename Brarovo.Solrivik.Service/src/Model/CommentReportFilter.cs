/*
 * Request body for reporting a comment: the message and article ids, locale, group and company
 * ids, and the reason text sent as motivoReporte. There is no constructor, so every field starts
 * null or zero.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class CommentReportFilter
    {
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("groupId")]
        public string GroupId { get; set; }
        [JsonProperty("language")]
        public string Language { get; set; }
        [JsonProperty("articleId")]
        public long ArticleId { get; set; }
        [JsonProperty("companyId")]
        public string CompanyId { get; set; }
        [JsonProperty("messageId")]
        public long MessageId { get; set; }
        [JsonProperty("motivoReporte")]
        public string MotivoReporte { get; set; }
    }
}
