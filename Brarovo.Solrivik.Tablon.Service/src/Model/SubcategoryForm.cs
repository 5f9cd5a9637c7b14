/*
 * Carries only a subcategory key, for referring to a subcategory by reference.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class SubcategoryForm
    {
        [JsonProperty("key")]
        public string Key { get; set; }
    }
}
