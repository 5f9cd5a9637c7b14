/*
 * Holds a default text and language plus per-language translations, and picks one text for a
 * requested language. ToString asks for the current language from LocalizeService, which is how
 * Category, Country and the other models show names.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class TranslatedText
    {
        [JsonProperty("text")] public string DefaultText { get; set; }
        [JsonProperty("language")] public string DefaultLanguage { get; set; }
        [JsonProperty("translations")] public IEnumerable<Translation> Translations { get; set; }

        public string GetTranslatedText(string language)
        {
            var defaultTranslation = new Translation { Text = DefaultText, Language = DefaultLanguage };
            // The language match is exact and case-sensitive, and if several translations share a
            // language the first one wins. Null Translations falls through to the default.
            var matchingTranslation = Translations?.FirstOrDefault(x => x.Language == language);
            // For example, with translations for en and fr, asking for fr returns the fr text,
            // while asking for de returns DefaultText. DefaultLanguage is not consulted.
            return matchingTranslation != null ? matchingTranslation.Text : defaultTranslation.Text;
        }

        public override string ToString()
        {
            // Depends on ambient state, so the same object can print different text after the
            // language changes.
            return GetTranslatedText(LocalizeService.GetLanguage());
        }
    }
}
