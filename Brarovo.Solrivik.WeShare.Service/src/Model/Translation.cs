/*
 * One text in one language, as listed in TranslatedText.Translations.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Translation
    {
        [JsonProperty("text")] public string Text { get; set; }

        [JsonProperty("language")] public string Language { get; set; }
    }
}
