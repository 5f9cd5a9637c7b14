/*
 * One translated field from BCTranslationResponse: the field name and its translated text wrapped
 * in BCTranslatedValue.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCTranslatedField
    {
        [JsonProperty("field")]
        public string Field { get; set; }

        [JsonProperty("translatedValue")]
        public BCTranslatedValue TranslatedValue { get; set; }
    }
}
