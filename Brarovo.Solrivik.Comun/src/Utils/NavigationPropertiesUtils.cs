/*
 * Builds a NavigationProperties object in one of two ways: by parsing a URL whose options follow
 * '&' as key=value pairs, or by reading a dictionary of menu options. Both paths start from fixed
 * defaults and overwrite only the fields whose key they recognise, and they ignore unknown keys.
 * The URL path also cuts each recognised option out of Route. The dictionary path accepts more
 * keys, never sets Route, and leaves both webview flags false unless "external" is given.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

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
            // These defaults differ from the dictionary path: a URL counts as internal webview
            // unless it starts with '/' or carries "external".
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

            // Element 0 is the route itself, so the loop is given start 1 and count Length - 1 to
            // reach only the options. For example, "page&title=Home&auth=true" sets Title to
            // "Home" and PinIsRequired to true, leaving Route as "page".
            string[] parameters = url.Split('&');
            foreach (string param in parameters.SubArray(1, (parameters.Length - 1)))
            {
                // A parameter without '=' yields one part and is skipped, so the known keys never
                // read a missing paramDetail[1].
                string[] paramDetail = param.Split('=');
                if (paramDetail.Length < 2)
                {
                    continue;
                }
                
                // Keys match exactly and case-sensitively, and a repeated key overwrites the value
                // an earlier one set.
                switch (paramDetail[0])
                {
                        case "title":
                            navigationProperties.Title = paramDetail[1];
                            // Replace removes every occurrence of the exact "&key=value" text, so
                            // unrecognised options such as "&foo=1" stay in Route.
                            navigationProperties.Route = navigationProperties.Route.Replace("&" + paramDetail[0] + "=" + paramDetail[1], "");
                            break;
                        case "orientation":
                            // Only the lowercase text "true" keeps orientation unlocked; "false",
                            // "True" or any other value locks it.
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

        /// <summary>
        /// Builds the properties from a menu entry's options (key/value pairs). The keys are those
        /// of CreateFromUrl ("title", "orientation", "auth", "external") and the names the
        /// notifications use for the rest. Missing keys leave the defaults: orientation unlocked,
        /// neither webview.
        /// </summary>
        public static NavigationProperties GetNavigationPropertiesFromParameters(IDictionary<string, string> parameters)
        {
            NavigationProperties navigationProperties = new NavigationProperties
            {
                PinIsRequired = false,
                OrientationIsUnlocked = true,
                Title = string.Empty,
                IsExternalWebview = false,
                IsInternalWebview = false
            };

            // A null dictionary is allowed and yields the defaults unchanged.
            if (parameters == null)
            {
                return navigationProperties;
            }

            foreach (var parameter in parameters)
            {
                // Dictionary keys are unique, so each option is applied at most once, and unknown
                // keys are ignored.
                switch (parameter.Key)
                {
                    case "title":
                        navigationProperties.Title = parameter.Value;
                        break;
                    case "orientation":
                        // Calling Equals on the literal means a null value simply gives false
                        // rather than throwing.
                        navigationProperties.OrientationIsUnlocked = "true".Equals(parameter.Value);
                        break;
                    case "auth":
                        navigationProperties.PinIsRequired = "true".Equals(parameter.Value);
                        break;
                    case "external":
                        // As in CreateFromUrl, "external" forces the two webview flags to be
                        // opposite, whatever its value.
                        navigationProperties.IsExternalWebview = "true".Equals(parameter.Value);
                        navigationProperties.IsInternalWebview = !navigationProperties.IsExternalWebview;
                        break;
                    case "download":
                        navigationProperties.IsDownload = "true".Equals(parameter.Value);
                        break;
                    case "basicAuth":
                        navigationProperties.IsBasicAuth = "true".Equals(parameter.Value);
                        break;
                    case "orientationmode":
                        // The text is handed to DeviceOrientationService for conversion rather
                        // than being stored as given.
                        navigationProperties.OrientationMode = DeviceOrientationService.ConvertOrientationMode(parameter.Value);
                        break;
                    // From here on the values are copied as raw strings without any check.
                    case "siteId":
                        navigationProperties.SiteId = parameter.Value;
                        break;
                    case "structureId":
                        navigationProperties.StructureId = parameter.Value;
                        break;
                    case "contentPillStructureId":
                        navigationProperties.ContentPillStructureId = parameter.Value;
                        break;
                    case "categorySectionId":
                        navigationProperties.CategorySectionId = parameter.Value;
                        break;
                    case "pageIdTop":
                        navigationProperties.PageIdTop = parameter.Value;
                        break;
                    case "pageIdBottom":
                        navigationProperties.PageIdBottom = parameter.Value;
                        break;
                    case "imageHeader":
                        navigationProperties.ImageHeader = parameter.Value;
                        break;
                    case "iconPush":
                        navigationProperties.IconPush = parameter.Value;
                        break;
                    case "routeGA":
                        navigationProperties.RouteGA = parameter.Value;
                        break;
                    case "showBack":
                        // ShowBack keeps the raw string, unlike the boolean flags above, which are
                        // parsed from "true".
                        navigationProperties.ShowBack = parameter.Value;
                        break;
                }
            }

            return navigationProperties;
        }
    }
}
