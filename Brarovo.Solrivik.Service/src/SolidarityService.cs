/*
 * Reads solidarity content from Liferay journal-article endpoints (banners, heading text and the
 * item list) and reads or updates an article's rating. The three content reads take filter objects
 * and share one cache configuration. The two rating calls instead build query parameters from the
 * article id and the groupId held in the general configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class SolidarityService : BaseLiferayService, ISolidarityService
    {
        /// <summary>
        /// LIST_BANNERS and LIST_SOLIDARITY hold the same endpoint; the two calls differ only in
        /// the filter they send and the type they read back.
        /// </summary>
        readonly string LIST_BANNERS = "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-articles-list";
        readonly string INITIAL_TEXT = "/inet-apimobile-web-portlet.brarovojournalarticles/get-article";
        readonly string LIST_SOLIDARITY = "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-articles-list";
        readonly string SOLIDARITY_LIKE = "/inet-apimobile-web-portlet.brarovoratings/get-article-ratings";
        readonly string SEND_SOLIDARITY_LIKE = "/inet-apimobile-web-portlet.brarovoratings/update-article-rating";

        readonly string ARTICLE_ID = "articleId";
        readonly string GROUP_ID = "groupId";
        readonly string INCREASE = "increase";
        readonly string SCORE = "score";

        public Task<IList<SolidarityBanner>> GetBannerAsync(SolidarityBannerFilter filter, bool invalidateCache = false)
        {
            return GetAsync<IList<SolidarityBanner>>(LIST_BANNERS, filter, new ServiceConfiguration()
            {
                InvalidateCache = invalidateCache,
                UseCache = true
            });
        }

        public Task<SolidarityHead> GetInitialTextAsync(SolidarityInitialFilter filter, bool invalidateCache = false)
        {
            return GetAsync<SolidarityHead>(INITIAL_TEXT, filter, new ServiceConfiguration()
            {
                InvalidateCache = invalidateCache,
                UseCache = true
            });
        }

        public Task<IList<Solidarity>> GetListSolidarityAsync(SolidarityFilter filter, bool invalidateCache = false)
        {
            return GetAsync<IList<Solidarity>>(LIST_SOLIDARITY, filter, new ServiceConfiguration()
            {
                InvalidateCache = invalidateCache,
                UseCache = true
            });
        }

        public Task<Like> GetLikesSolidarityAsync(int articleId)
        {
            // groupId comes from the shared general configuration, not from the caller, so both
            // rating calls always send the configured value.
            string groupId = ConfigurationFacade.Configuration.General["groupId"].ToString();
            string ajustableIdAsString = articleId.ToString();

            IDictionary<string, string> queryParameters = new Dictionary<string, string>
            {
                    { ARTICLE_ID, ajustableIdAsString },
                    { GROUP_ID, groupId }
            };

            // Only LoadingOverlay is set here; caching is left at ServiceConfiguration's defaults.
            return GetAsync<Like>(
                        relativeUrl: SOLIDARITY_LIKE,
                        queryParameters: queryParameters,
                        serviceConfiguration: new ServiceConfiguration() { LoadingOverlay = false });
        }

        public Task<object> SendLikeSolidarityAsync(int articleId, bool isLike)
        {
            // Score is fixed at "1" in both directions. For example, articleId 42 with isLike
            // false sends articleId=42, the configured groupId, increase=false and score=1.
            string increase = isLike ? "true" : "false";
            string groupId = ConfigurationFacade.Configuration.General["groupId"].ToString();

            IDictionary<string, string> queryParameters = new Dictionary<string, string>
            {
                    { ARTICLE_ID, articleId.ToString() },
                    { GROUP_ID, groupId },
                    { INCREASE, increase },
                    { SCORE, "1" }
            };

            // The update goes through GetAsync with an object result and no ServiceConfiguration,
            // so callers get an untyped response.
            return GetAsync<object>(
                        relativeUrl: SEND_SOLIDARITY_LIKE,
                        queryParameters: queryParameters);
        }
    }
}
