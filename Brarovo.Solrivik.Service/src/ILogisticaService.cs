/*
 * Fetches Logistica card pages and menu item pages. Both take a request and a ServiceConfiguration
 * on every call.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface ILogisticaService
    {
        Task<HomeCardsPage> GetLogisticaCardsAsync(HomeCardsRequest request, ServiceConfiguration serviceConfiguration);

        /// <summary>
        /// Menu items come back as a LogisticaMenuPage rather than a list.
        /// </summary>
        Task<LogisticaMenuPage> GetLogisticaMenuItemsAsync(LogisticaMenuRequest request, ServiceConfiguration serviceConfiguration);
    }
}
