/*
 * Maps a content node to its id, its categories and its versioned content. Content binds to this
 * namespace's Content class, whose contentFields hold the field values.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCGoal
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }

        [JsonProperty("contentVersionScope")]
        public Content Content { get; set; }
    }
}
