/*
 * Newtonsoft.Json binding for a paged content response: BdayContentPage reads the "nodes" array,
 * and each BdayContent maps one node's id, structure id and "contentVersionScope" object.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class BdayContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }
        [JsonProperty("structureId")]
        public string StructureId { get; set; }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class BdayContentPage
    {
        [JsonProperty("nodes")]
        public IEnumerable<BdayContent> Content { get; set; }
    }
}
