/*
 * Fetches the home page as a HomeCardsPage, with the same request and configuration parameters as
 * the facilities and logistica card calls.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service
{
    using Brarovo.Solrivik.Service.Model;

    public interface IHomeService
    {
        Task<HomeCardsPage> GetHomePageAsync(HomeCardsRequest request, ServiceConfiguration serviceConfiguration);
    }
}
