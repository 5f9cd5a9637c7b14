/*
 * A key with a translated name, used for field options.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Option
    {
        [JsonProperty("key")] public string Key { get; set; }
        [JsonProperty("name")] public TranslatedText Name { get; set; }
    }
}
