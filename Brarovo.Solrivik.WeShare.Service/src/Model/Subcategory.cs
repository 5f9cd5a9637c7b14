/*
 * A subcategory key with its translated name and an image path.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Subcategory
    {
        [JsonProperty("key")] public string Key { get; set; }

        [JsonProperty("name")] public TranslatedText Name { get; set; }

        [JsonProperty("imagePath")] public string ImagePath { get; set; }
    }
}
