/*
 * Maps one card node from JSON onto an id, a structure id and a content body, which Json.NET reads
 * from the "contentVersionScope" key rather than a "content" key.
 */
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class ArteixoLifeCard
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
