/*
 * Sends a text translation request over REST. PostTranslation packs the content id, the entity,
 * the field paths and the current locale into a BCTranslation and posts it as JSON to
 * /text/translate.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCTranslateService : BCBaseService, IBCTranslateService
    {
        readonly string TRANSLATE_URL = "/text/translate";

        /// <summary>
        /// Envía una petición de traducción
        /// </summary>
        /// <returns>The translation.</returns>
        public async Task<BCTranslationResponse> PostTranslation(string contentId, string entity, string[] paths)
        {
            // The locale is converted from hyphen form to underscore form, so es-ES becomes es_ES;
            // Replace changes every hyphen, not just the first.
            BCTranslation translation = new BCTranslation
            {
                ContentId = contentId,
                Language = LocalizeService.GetLocale().Replace('-', '_'),
                Entity = entity,
                Fields = paths
            };

            // The retry modal and toast are off and popup exceptions are avoided.
            return await base.PostJsonAsync<BCTranslationResponse>(TRANSLATE_URL, translation, null, new ServiceConfiguration
            {
                RetryModal = false,
                RetryToast = false,
                AvoidPopupException = true,
            });
        }

    }
}
