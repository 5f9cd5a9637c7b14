/*
 * Async contract that fetches translations as path entries for a request and reads a site's
 * language settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCTranslateQLService
    {
        Task<IList<BCTranslationQL>> GetTranslationAsync(BCTranslateRequest request);

        Task<BCSite> GetSiteLanguages(BCSiteLanguagesRequest request);
    }
}
