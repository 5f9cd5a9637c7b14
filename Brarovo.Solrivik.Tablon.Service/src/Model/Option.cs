/*
 * A selectable choice, made of a key and a translatable name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Option
    {
        [JsonProperty("name")]
        public TranslatedText Name { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

    }
}
