/*
 * Holds a subcategory as a key plus a translatable name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdvertisementSubcategory
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public TranslatedText Name { get; set; }
    }
}
