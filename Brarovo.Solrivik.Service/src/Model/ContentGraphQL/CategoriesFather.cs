/*
 * Binds a parent category JSON object, which holds its id and name plus the child categories
 * listed under "subcategories".
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class CategoriesFather
    {
        /// <summary>
        /// Each child is a full Category, so it can carry its own nested Subcategory list.
        /// </summary>
        [JsonProperty(PropertyName = "subcategories")]
        public IList<Category> SubCategories { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string CategoryFatherId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
