/*
 * Subcategory entry with a translatable name, parent id, description and priority, all held as
 * public fields that JsonProperty binds.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Subcategory
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("name")]
        public string Name;

        [JsonProperty("nameTranslatable")]
        public TranslatedField CategoryTranslatable;

        [JsonProperty("parentId")]
        public string ParentId;

        [JsonProperty("description")]
        public string Description;

        [JsonProperty("priority")]
        public int? Priority;

        /// <summary>
        /// Non-nullable, so it is 0 when absent, while Priority stays null.
        /// </summary>
        [JsonProperty("countSubcategories")]
        public int CountSubcategories;
    }
}
