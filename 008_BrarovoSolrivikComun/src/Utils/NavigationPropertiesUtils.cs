using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class NavigationPropertiesUtils
    {
        /// <summary>
        /// Options follow the first '&amp;' as key=value pairs; recognised ones are stripped from
        /// Route.
        /// </summary>
        public static NavigationProperties CreateFromUrl(string url)
        {
            NavigationProperties navigationProperties = new NavigationProperties
            {
                Route = url,
                PinIsRequired = false,
                OrientationIsUnlocked = true,
                Title = string.Empty,
                IsExternalWebview = false, 
                IsInternalWebview = true
            };

            // A route starting with '/' is an in-app page, so neither webview flag is set unless
            // "external" is given.
            if (url.StartsWith("/", StringComparison.Ordinal))
            {
                navigationProperties.IsInternalWebview = false;
                navigationProperties.IsExternalWebview = false;
            }

            string[] parameters = url.Split('&');
            foreach (string param in parameters.SubArray(1, (parameters.Length - 1)))
            {
                // A parameter without '=' yields one part, and the known keys would then throw on
                // paramDetail[1].
                string[] paramDetail = param.Split('=');
                if (paramDetail.Length <= 0)
                {
                    continue;
                }
                
                switch (paramDetail[0])
                {
                        case "title":
                            navigationProperties.Title = paramDetail[1];
                            navigationProperties.Route = navigationProperties.Route.Replace("&" + paramDetail[0] + "=" + paramDetail[1], "");
                            break;
                        case "orientation":
                            navigationProperties.OrientationIsUnlocked = paramDetail[1].Equals("true");
                            navigationProperties.Route = navigationProperties.Route.Replace("&" + paramDetail[0] + "=" + paramDetail[1], "");
                            break;
                        case "auth":
                            navigationProperties.PinIsRequired = paramDetail[1].Equals("true");
                            navigationProperties.Route = navigationProperties.Route.Replace("&" + paramDetail[0] + "=" + paramDetail[1], "");
                            break;
                        case "external":
                            navigationProperties.IsExternalWebview = paramDetail[1].Equals("true");
                            // Internal and external webview are kept opposite once "external" is
                            // seen.
                            navigationProperties.IsInternalWebview = !navigationProperties.IsExternalWebview;
                            navigationProperties.Route = navigationProperties.Route.Replace("&" + paramDetail[0] + "=" + paramDetail[1], "");
                            break;
                }
            }

            return navigationProperties;
        }
    }
}
