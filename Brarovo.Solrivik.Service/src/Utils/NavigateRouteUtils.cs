/*
 * Turns a menu entry into a navigation route. A null menu gives an empty string. A menu with no
 * submenu items returns its own Route unchanged. A menu with submenu items gets a route built from
 * a prefix chosen by its Route and its InetGecoId. For example, Route "/facilities/abc" with
 * InetGecoId 7 gives "/facilities/7".
 */
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Utils
{
    public static class NavigateRouteUtils
    {
        public static string GetRoute(InetMenu inetMenu)
        {
            if (inetMenu != null)
            {
                if (inetMenu.Submenu != null && inetMenu.Submenu.Count > 0)
                {
                    string navigationRoute;

                    string sharepointValue = inetMenu.Route;


                    // Prefix checks ignore case, so a "/Brarovo/x" route maps to "/brarovo/"
                    // followed by InetGecoId. Route must be non-null here or StartsWith throws.
                    if (sharepointValue.StartsWith("/brarovo", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        navigationRoute = "/brarovo" + "/" + inetMenu.InetGecoId;
                    }
                    else if (sharepointValue.StartsWith("/facilities", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        navigationRoute = "/facilities" + "/" + inetMenu.InetGecoId;
                    }
                    else if (sharepointValue.StartsWith("/submenu", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        navigationRoute = "/submenu" + "/" + inetMenu.InetGecoId;
                    }
                    else
                    {
                        // Any route that doesn't match one of the three prefixes falls back to
                        // "/submenu", the same result as the explicit "/submenu" branch. For
                        // example, "/other" with InetGecoId 3 gives "/submenu/3".
                        navigationRoute = "/submenu" + "/" + inetMenu.InetGecoId;
                    }

                    return navigationRoute;
                }

                // A null or empty Submenu returns Route as it is, which may itself be null.
                return inetMenu.Route;
            }

            return string.Empty;
        }
    }
}
