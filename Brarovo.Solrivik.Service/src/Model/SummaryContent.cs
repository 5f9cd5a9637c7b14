/*
 * Wraps the Content read from the JSON key "contentVersionScope", without an id.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SummaryContent
    {
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
