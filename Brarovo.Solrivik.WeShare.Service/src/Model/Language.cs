/*
 * A language key with its translated display name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Language
    {
        [JsonProperty("key")] public string Key { get; set; }
        [JsonProperty("name")] public TranslatedText Name { get; set; }
    }
}
