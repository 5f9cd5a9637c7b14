/*
 * Picks the right text for a language from a default text and a list of translations.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    /// <summary>
    /// Represents a piece of <i>translatable</i> text.
    /// </summary>
    public class TranslatedText
    {

        [JsonProperty("text")]
        public string DefaultText { get; set; }

        [JsonProperty("language")]
        public string DefaultLanguage { get; set; }

        [JsonProperty("translations")]
        public IEnumerable<Translation> Translations { get; set; }

        /// <summary>
        /// Takes the first translation whose Language equals the given one exactly, and falls back
        /// to DefaultText otherwise. Asking for "en" with only "es" present returns DefaultText,
        /// and a matching translation whose Text is null returns null.
        /// </summary>
        public string GetTranslatedText(string language)
        {
            Translation translation = null;
            Translation defaultTranslation = new Translation { Text = this.DefaultText, Language = this.DefaultLanguage };
            translation = this.Translations?.FirstOrDefault((x => x.Language == language));
            return translation != null ? translation.Text : defaultTranslation.Text;
        }

        /// <summary>
        /// Uses the current language, so string interpolation and binding show the localized text.
        /// </summary>
        override public string ToString()
        {
            return GetTranslatedText(LocalizeService.GetLanguage());
        }
    }
}
