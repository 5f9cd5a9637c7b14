/*
 * One selectable choice of a category field: a key and its translated name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class CategoryFieldOption
    {
        [JsonProperty("key")] public string Key { get; set; }
        [JsonProperty("name")] public TranslatedText Name { get; set; }
    }
}
