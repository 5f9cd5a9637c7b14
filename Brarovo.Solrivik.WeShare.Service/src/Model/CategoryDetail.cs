/*
 * Extends Category with its field definitions and subcategories, read from the fields and
 * subcategories JSON members.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class CategoryDetail : Category
    {
        [JsonProperty("fields")] public IEnumerable<CategoryField> Fields { get; set; }

        [JsonProperty("subcategories")] public IEnumerable<Subcategory> Subcategories { get; set; }
    }
}
