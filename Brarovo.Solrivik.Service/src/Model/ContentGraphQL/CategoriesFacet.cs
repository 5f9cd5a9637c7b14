/*
 * Wraps the "facetsSearchInfo" object of a JSON response, binding it to a single CategoryFacet
 * tree root.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class CategoriesFacet
    {
        [JsonProperty(PropertyName = "facetsSearchInfo")]
        public CategoryFacet facetsSearchInfo { get; set; }
    }
}
