/*
 * Describes one node of a category facet tree, where nodes nest through both Categories and
 * Values, so a response can go to any depth.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class CategoryFacet
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "categories")]
        public IList<CategoryFacet> Categories { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string CategoryName { get; set; }

        [JsonProperty(PropertyName = "nameTranslatable")]
        public CategoryTranslatable Translatable { get; set; }

        [JsonProperty(PropertyName = "path")]
        public IList<string> Path { get; set; }

        /// <summary>
        /// A second list of child nodes under "values", bound separately from Categories.
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public IList<CategoryFacet> Values { get; set; }
    }
}
