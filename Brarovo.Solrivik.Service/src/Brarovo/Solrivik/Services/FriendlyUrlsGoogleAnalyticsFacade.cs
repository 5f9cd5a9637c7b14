/*
 * Static entry point to the friendly URL lookup. Each member resolves
 * IFriendlyUrlsGoogleAnalyticsService from the Xamarin.Forms DependencyService at call time and
 * forwards to it, so this class holds no state of its own. Init should run before the map is read
 * or routes are resolved, because the service fills its map there. UpdateFriendlyUrlsAsync later
 * refreshes the map from the backend.
 */
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
  public static class FriendlyUrlsGoogleAnalyticsFacade
  {
        public static Dictionary<string, string> FriendlyUrlsMap
        {
            get
            {
                return DependencyService.Get<IFriendlyUrlsGoogleAnalyticsService>().FriendlyUrlsMap;
            }
        }

       public static void Init(EnvironmentEnum env)
       {
           DependencyService.Get<IFriendlyUrlsGoogleAnalyticsService>().Init(env);
       }

       public static Task UpdateFriendlyUrlsAsync()
       {
           return DependencyService.Get<IFriendlyUrlsGoogleAnalyticsService>().UpdateFriendlyUrlsAsync();
       }

       public static string FindFriendUrlByRoute(string route)
       {
           return DependencyService.Get<IFriendlyUrlsGoogleAnalyticsService>().FindFriendUrlByRoute(route);
        }

        public static bool ContainsFriendUrlByRoute(string route)
        {
            return DependencyService.Get<IFriendlyUrlsGoogleAnalyticsService>().ContainsFriendUrlByRoute(route);
        }

        public static string GetFriendUrlByRoutes(string equalRoute, List<string> similarRoutes, string title)
        {
            return DependencyService.Get<IFriendlyUrlsGoogleAnalyticsService>().GetFriendUrlByRoutes(equalRoute, similarRoutes, title);
        }
    }
}
