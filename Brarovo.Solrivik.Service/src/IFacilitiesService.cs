/*
 * Fetches a page of facilities cards. Each call takes a ServiceConfiguration together with the
 * HomeCardsRequest that IHomeService and ILogisticaService also use.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Service.Model;

    public interface IFacilitiesService
    {
        Task<HomeCardsPage> GetFacilitiesCardsAsync(HomeCardsRequest request, ServiceConfiguration serviceConfiguration);
    }
}
