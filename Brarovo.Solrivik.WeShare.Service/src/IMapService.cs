using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    /// <summary>
    /// Route lookup between two places given as text.
    /// </summary>
    public interface IMapService
    {
        /// <summary>
        /// Get route from an origin to a destination
        /// </summary>
        Task<Directions> GetRouteMap(string origin, string destination, ServiceConfiguration serviceConfiguration = null);
    }
}
