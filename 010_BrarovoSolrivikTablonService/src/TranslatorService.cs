using System;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Service.Services;

namespace Brarovo.Solrivik.Tablon.Service
{
    public class TranslatorService: ITranslatorService
    {
        private readonly string URL_TRANSLATE_FILTER = "{languageValue}/{textValue}";

        /// <summary>
        /// Baidu links put the raw text after the configured base; other links put language then
        /// text as path segments.
        /// </summary>
        public string GetTranslatorUrl(string textToTranslate, string destinationLanguage)
        {
            var urlTranslate = string.Empty;
            if(LocalizeService.IsBaiduApp())
            {
                urlTranslate = ConfigurationFacade.Configuration.Tablon["translateUrlBaidu"].ToString() + textToTranslate;
            }
            else
            { 
                var urlTranslateBase = ConfigurationFacade.Configuration.Tablon["translateUrlGoogle"].ToString();
			    var uri = URL_TRANSLATE_FILTER.FormatWith(languageValue => destinationLanguage, textValue => textToTranslate);
                urlTranslate = urlTranslateBase + uri;
            }
            // Escaped as a whole URI, so characters like "/" or "?" in the text keep their URI
            // meaning.
            return Uri.EscapeUriString(urlTranslate);
        }
    }
}
