/*
 * Reduces a subcategory to its key, serialized under the JSON name key. The copying constructor
 * needs a non-null Subcategory.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class SubcategoryForm
    {
        [JsonProperty("key")]
        public string Key { get; set; }


        public SubcategoryForm(Subcategory subcategory)
        {
            this.Key = subcategory.Key;
        }

        public SubcategoryForm()
        {
        }
    }

}
