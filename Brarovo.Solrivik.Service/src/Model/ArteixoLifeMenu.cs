/*
 * Maps one menu node from JSON onto an id, its categories and a content body, the last read from
 * the "contentVersionScope" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class ArteixoLifeMenu
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
