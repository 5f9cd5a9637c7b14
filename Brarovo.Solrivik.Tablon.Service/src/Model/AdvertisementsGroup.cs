/*
 * Holds one facet of search results: the facet field, its count and the category it refers to.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdvertisementsGroup
    {

        /// <summary>
        /// The JSON key "facetField" maps to Id, and "object" maps to Category.
        /// </summary>
        [JsonProperty("facetField")]
        public string Id { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("object")]
        public Category Category { get; set; }

    }
}
