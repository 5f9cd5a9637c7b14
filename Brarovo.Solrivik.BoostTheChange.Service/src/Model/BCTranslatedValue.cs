/*
 * Wrapper holding the translated text under "value".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCTranslatedValue
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
