/*
 * Observation category node with its id, name and content, holding two Category collections, one
 * under "categories" and one under "subcategories".
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ObservationCategory
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("contentVersionScope")]
        public Content Content { get; set; }

        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }

        [JsonProperty("subcategories")]
        public IList<Category> SubCategories { get; set; }
    }
}
