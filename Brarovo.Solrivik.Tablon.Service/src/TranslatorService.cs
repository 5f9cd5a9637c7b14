/*
 * Builds a translation link for a text, taking the Baidu or the Google URL from the Tablon
 * configuration depending on LocalizeService.IsBaiduApp.
 */
using System;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Service.Services;

namespace Brarovo.Solrivik.Tablon.Service
{
    public class TranslatorService: ITranslatorService
    {
        private readonly string URL_TRANSLATE_FILTER = "{languageValue}/{textValue}";

        public string GetTranslatorUrl(string textToTranslate, string destinationLanguage)
        {
            var urlTranslate = string.Empty;
            if(LocalizeService.IsBaiduApp())
            {
                // The Baidu link is the escaped base plus the data-escaped text, and
                // destinationLanguage is not used; the configuration entry must exist, since
                // ToString is called on it.
                urlTranslate = Uri.EscapeUriString(ConfigurationFacade.Configuration.Tablon["translateUrlBaidu"].ToString()) + Uri.EscapeDataString(textToTranslate);
            }
            else
            { 
                var urlTranslateBase = ConfigurationFacade.Configuration.Tablon["translateUrlGoogle"].ToString();
			    // For example, language "es" and text "a b" give "es/a%20b" after the escaped
			    // base.
			    var uri = URL_TRANSLATE_FILTER.FormatWith(languageValue => Uri.EscapeDataString(destinationLanguage), textValue => Uri.EscapeDataString(textToTranslate));
                urlTranslate = Uri.EscapeUriString(urlTranslateBase) + uri;
            }
            // The text is escaped as data, so characters like "/" or "?" in it lose their URI
            // meaning.
            return urlTranslate;
        }
    }
}
