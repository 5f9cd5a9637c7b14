/*
 * Maps category JSON into Category objects, each with a list of Subcategory entries that repeat
 * most of its fields and add parentId and description.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Category
    {
        [JsonProperty(PropertyName = "id")]
        public string CategoryId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string CategoryName { set; get; }

        /// <summary>
        /// Holds the localized names, and CategoryTranslatable.GetDefaultName picks the one for its
        /// default locale.
        /// </summary>
        [JsonProperty(PropertyName = "nameTranslatable")]
        public CategoryTranslatable Translatable { get; set; }

        /// <summary>
        /// Reads 0 when the key is absent, so a missing count and a count of zero look the same.
        /// </summary>
        [JsonProperty(PropertyName = "countSubcategories")]
        public int CountSubcategories { get; set; }

        /// <summary>
        /// This is a public field rather than a property, and the JsonProperty attribute still
        /// binds it.
        /// </summary>
        [JsonProperty(PropertyName = "subcategories")]
        public List<Subcategory> Subcategories;

        /// <summary>
        /// Nullable, so null means no priority was sent, which is distinct from a priority of 0.
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public int? Priority { get; set; }
    }

    public class Subcategory
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "nameTranslatable")]
        public CategoryTranslatable CategoryTranslatable;

        [JsonProperty(PropertyName = "parentId")]
        public string ParentId;

        [JsonProperty(PropertyName = "description")]
        public string Description;

        [JsonProperty(PropertyName = "priority")]
        public int? Priority;

        [JsonProperty(PropertyName = "countSubcategories")]
        public int CountSubcategories;
    }
}
