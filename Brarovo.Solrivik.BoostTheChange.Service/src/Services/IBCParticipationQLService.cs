/*
 * Async contract for participation categories and countries; both calls take a
 * ServiceConfiguration, unlike IBCParticipationService, whose methods take only ids and paging
 * values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Model.Participation;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCParticipationQLService
    {
        Task<ParticipationCategoryPage> GetParticipationCategories(ServiceConfiguration serviceConfiguration);

        Task<List<Country>> GetCountries(ServiceConfiguration serviceConfiguration);
    }
}
