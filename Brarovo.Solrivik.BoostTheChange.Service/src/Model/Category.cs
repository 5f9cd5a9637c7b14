/*
 * Category node with a translatable name, an optional priority and its subcategories; ParentId and
 * Subcategories are public fields, and JsonProperty still binds them.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Category
    {
        [JsonProperty("parentId")]
        public string ParentId;

        [JsonProperty("subcategories")]
        public List<Subcategory> Subcategories;

        [JsonProperty("id")]
        public string CategoryId { get; set; }

        [JsonProperty("name")]
        public string CategoryName { get; set; }

        [JsonProperty("nameTranslatable")]
        public TranslatedField Translatable { get; set; }

        /// <summary>
        /// A plain int, so it reads 0 when the key is missing, while Priority stays null.
        /// </summary>
        [JsonProperty("countSubcategories")]
        public int CountSubcategories { get; set; }

        [JsonProperty("priority")]
        public int? Priority { get; set; }
    }
}
