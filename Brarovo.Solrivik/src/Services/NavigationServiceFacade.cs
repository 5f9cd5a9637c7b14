using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// Static entry point to the app's navigation: opens a route (an app route such as
    /// "/articles", or a web address) through the registered INavigationService.
    /// </summary>
    public static class NavigationServiceFacade
    {
        /// <summary>
        /// Opens a route; the options it carries (&amp;title=, &amp;orientation=, &amp;auth=,
        /// &amp;external=) apply. isExternal opens a web address outside the app; a title given
        /// here replaces the route's.
        /// </summary>
        public static Task NavigateAsync(string route, bool isExternal = false, string title = null)
        {
            var navigationProperties = NavigationPropertiesUtils.CreateFromUrl(route);

            if (isExternal)
            {
                navigationProperties.IsExternalWebview = true;
                navigationProperties.IsInternalWebview = false;
            }

            if (title != null)
            {
                navigationProperties.Title = title;
            }

            return NavigateAsync(navigationProperties);
        }

        public static Task NavigateAsync(NavigationProperties navigationProperties)
        {
            return DependencyService.Get<INavigationService>().NavigateAsync(navigationProperties);
        }
    }
}
