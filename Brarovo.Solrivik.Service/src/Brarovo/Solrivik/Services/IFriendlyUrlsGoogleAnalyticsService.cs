/*
 * Declares a contract for a service that holds a string-to-string map of friendly URLs, is
 * initialised for an environment value, refreshes the map asynchronously and is queried by route.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Services
{
    public interface IFriendlyUrlsGoogleAnalyticsService
    {
        Dictionary<string, string> FriendlyUrlsMap { get;  }
        void Init(EnvironmentEnum env);
        Task UpdateFriendlyUrlsAsync();
        string FindFriendUrlByRoute(string route);
        bool ContainsFriendUrlByRoute(string route);
        string GetFriendUrlByRoutes(string equalRoute, List<string> similarRoutes, string title);
    }
}
