/*
 * Binds a "nodes" array of content items, each with an id, a structure id and the
 * "contentVersionScope" object as Content. ChangemakerStatusContent only wraps that list.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class ChangemakerContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }
        [JsonProperty("structureId")]
        public string StructureId { get; set; }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class ChangemakerStatusContent
    {
        [JsonProperty("nodes")]
        public IEnumerable<ChangemakerContent> Content { get; set; }
    }
}
