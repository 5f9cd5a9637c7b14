/*
 * Looks up a video article through the Liferay get-article endpoint. It sends the article id with
 * the configured groupId and the current language and country as query parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public  class VideoService : BaseLiferayService, IVideoService
    {
        readonly string VIDEO_URL = "/inet-apimobile-web-portlet.brarovojournalarticles/get-article";
        readonly string ARTICLE_ID = "articleId";
        readonly string COUNTRY = "country";
        readonly string GROUP_ID = "groupId";
        readonly string LANGUAGE = "language";

        public Task<VideoArticle> GetVideoUrlAsync(string idVideo)
        {
            var groupId = ConfigurationFacade.Configuration.General["groupId"].ToString();
            // Language and country are lowercased before sending, so "ES" becomes "es"; idVideo is
            // passed unchanged as articleId.
            var language = LocalizeService.GetLanguage().ToLower();
            var country = LocalizeService.GetCountry().ToLower();


            IDictionary<string, string> queryParameters = new Dictionary<string, string>
            {
                 { ARTICLE_ID, idVideo },
                { GROUP_ID, groupId },
                { LANGUAGE, language},
                { COUNTRY, country }
            };

            // No ServiceConfiguration is given, unlike the filter-based article services.
            return GetAsync<VideoArticle>(
                        relativeUrl: VIDEO_URL,
                        queryParameters: queryParameters);
        }
    }
}
