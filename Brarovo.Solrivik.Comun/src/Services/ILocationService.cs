/*
 * Initializes location, returns the current location, and looks up the country code, optionally
 * with a service configuration.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface ILocationService
    {
        void Init();

        Location GetCurrentLocation();

        Task<string> GetCountryCode(ServiceConfiguration serviceConfiguration = null);
    }
}
