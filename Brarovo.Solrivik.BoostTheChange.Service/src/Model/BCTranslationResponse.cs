/*
 * Result of PostTranslation, an array of BCTranslatedField entries read from "translatedFields".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCTranslationResponse
    {
        [JsonProperty("translatedFields")]
        public BCTranslatedField[] TranslatedFields { get; set; }
    }
}
