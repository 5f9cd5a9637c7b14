/*
 * A category id and name with its fields typed as Field, unlike CategoryDetail, which uses
 * CategoryField.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class CategoryFields
    {
        [JsonProperty("id")] public string Id { get; set; }

        [JsonProperty("name")] public TranslatedText Name { get; set; }

        [JsonProperty("fields")] public IList<Field> Fields { get; set; }

        [JsonProperty("subcategories")] public IEnumerable<Subcategory> Subcategories { get; set; }
    }
}
