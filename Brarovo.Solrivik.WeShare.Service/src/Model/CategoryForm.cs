/*
 * Carries only a category id for requests. The parameterless constructor allows empty
 * construction, and the other constructor copies the id from a Category.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class CategoryForm
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        public CategoryForm()
        {

        }

        public CategoryForm(Category category)
        {
            Id = category.Id;
        }
    }
}
