/*
 * Fetches automatic content translations and the site's languages over GraphQL. Both calls use the
 * PostAsync overload that takes no ServiceConfiguration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCTranslateQLService : BCBaseServiceQL, IBCTranslateQLService
    {
        readonly string CONTENT_TRANSLATION_DETAIL_NODE = "contentAutoTranslation";
        readonly string CONTENT_DATA = "site";


        public Task<IList<BCTranslationQL>> GetTranslationAsync(BCTranslateRequest request)
        {
            // Reads the contentAutoTranslation node as a list of BCTranslationQL items.
            return base.PostAsync<IList<BCTranslationQL>>(request, CONTENT_TRANSLATION_DETAIL_NODE);
        }

        public Task<BCSite> GetSiteLanguages(BCSiteLanguagesRequest request)
        {
            return base.PostAsync<BCSite>(request, CONTENT_DATA);
        }
    }
}
