/*
 * Describes a translation: the content id, the target language under "targetLanguage", the entity
 * and the list of field paths.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCTranslation
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("targetLanguage")]
        public string Language { get; set; }

        [JsonProperty("entity")]
        public string Entity { get; set; }

        [JsonProperty("fields")]
        public string[] Fields { get; set; }
    }
}
