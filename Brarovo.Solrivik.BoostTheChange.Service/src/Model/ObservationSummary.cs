/*
 * Summary of one observation: structure and content ids, name, content, categories, tags,
 * languages, and an author typed as GecoUser.
 */
using System.Collections.Generic;

using Brarovo.Solrivik.Service.Model;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ObservationSummary
    {
        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("contentVersionScope")]
        public Content Content { get; set; }

        /// <summary>
        /// Categories reuse the Category model, so each one may carry its own subcategories.
        /// </summary>
        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }

        /// <summary>
        /// Each Tag includes its follow flag and string counts, not just a name.
        /// </summary>
        [JsonProperty("tags")]
        public IEnumerable<Tag> Tags { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("languages")]
        public IList<string> Languages { get; set; }
    }
}
