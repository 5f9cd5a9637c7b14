/*
 * Carries the part of a category sent with an advertisement form, its id and maximum expiry time;
 * the parameterless constructor leaves both null.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class CategoryForm
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("maxExpiryTime")]
        public string MaxExpiryTime { get; set; }

        public CategoryForm()
        {
        }

        public CategoryForm(Category category)
        {
            this.Id = category.Id;
            this.MaxExpiryTime = category.MaxExpiryTime;
        }
    }
}
