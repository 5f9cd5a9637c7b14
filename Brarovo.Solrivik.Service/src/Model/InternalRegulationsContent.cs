/*
 * Binds a "nodes" array of content items, each with an id, tags, categories and version content.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class InternalRegulationsContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }
        [JsonProperty("tags")]
        public List<Tag> Tags { get; set; }
        /// <summary>
        /// The JSON "categories" array binds to Subcategory objects here, not to Category as in the
        /// other content models.
        /// </summary>
        [JsonProperty("categories")]
        public IEnumerable<Subcategory> Subcategories { get; set; }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class InternalRegulationsContentPage
    {
        [JsonProperty("nodes")]
        public IEnumerable<InternalRegulationsContent> Content { get; set; }
    }
}
