/*
 * Carries the settings for one navigation entry: display flags, titles, content ids and a route.
 * Assigning Route runs the value through a converter that strips a leading main or main. prefix
 * and maps legacy route shapes onto current paths, so reading Route returns the converted value
 * rather than the one assigned. The converter reads the QR section of ConfigurationFacade on every
 * assignment. SourceRoute is a separate plain property that the converter does not fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Model
{
    public class NavigationProperties
    {
        /// <summary>
        /// Backing store for Route, written only by TurnPossibleOldRoute; null until Route is first
        /// assigned.
        /// </summary>
        string _convertedRoute;
        public long Id { get; set; }

        public bool OrientationIsUnlocked { get; set; }

        public bool IsInternalWebview { get; set; }

        public bool IsExternalWebview { get; set; }

        public bool PinIsRequired { get; set; }

        public bool PinHasBeenCompleted { get; set; }

        public string Route 
        { 
            get => _convertedRoute; 
            // The setter converts before storing, e.g. main.signin is read back as /login.
            set => TurnPossibleOldRoute(value);
        }

        public string Title { get; set; }

        public string InternalTitle { get; set; }

        /// <summary>
        /// Set only by the constructor taking originalData; null when the parameterless constructor
        /// is used.
        /// </summary>
        public object OriginalData { get; }

        public bool TryForceBackwardNavigationAction { get; set; }

        public bool TryForceHomeNavigationAction { get; set; }

        public string FriendlyUrl { get; set; }

        public string TitleRequired { get; set; }

        /// <summary>
        /// Route the entry had before it was resolved to Route.
        /// </summary>
        public string SourceRoute { get; set; }

        public MenuPageType PageType { get; set; }

        public bool IsComingFromHomePriorityMenu { get; set; }

        public bool IsDownload { get; set; }

        public DeviceOrientation OrientationMode { get; set; }

        public bool IsBasicAuth { get; set; }

        public string SiteId { get; set; }

        public string StructureId { get; set; }

        public string ContentPillStructureId { get; set; }

        public string CategorySectionId { get; set; }

        public string PageIdTop { get; set; }

        public string PageIdBottom { get; set; }

        public string ImageHeader { get; set; }

        public string IconPush { get; set; }

        public string RouteGA { get; set; }

        public string ShowBack { get; set; }

        public NavigationProperties()
        {
        }

        public NavigationProperties(object originalData)
        {
            this.OriginalData = originalData;
        }

        void TurnPossibleOldRoute(string oldRoute)
        {
            // Null or empty input stores an empty string, so Route never reads back as null after
            // an assignment.
            if(string.IsNullOrEmpty(oldRoute))
            {
                _convertedRoute = string.Empty;
                return;
            }

            // Everything up to and including main. is dropped and a slash is added, e.g.
            // main.articles becomes /articles.
            if (oldRoute.Contains("main."))
            {
                oldRoute = "/" + oldRoute.Substring(oldRoute.IndexOf("main.") + "main.".Length);
            }
            else if (oldRoute.Contains("main"))
            {
                // Without the dot, everything through main is dropped and no slash is added, so
                // /main/signin becomes /signin but mainsignin becomes signin, which matches no
                // case below.
                oldRoute = oldRoute.Substring(oldRoute.IndexOf("main") + "main".Length);
            }

            try
            {
                // Read on every assignment; any exception here or in a converter below lands in
                // the catch, which keeps the stripped route.
                var qrRoute = Services.ConfigurationFacade.Configuration.QR["oldRoute"].ToString();

                // An exact, case-sensitive match with the configured route wins over every case in
                // the switch.
                if (!string.IsNullOrWhiteSpace(qrRoute) && oldRoute.Equals(qrRoute))
                {
                    _convertedRoute = ConvertToQR();
                }
                else
                {
                    // Cases are tried in order, so each detail prefix must stay above its shorter
                    // prefix, and the exact /newsSearch case must stay above the /news prefix it
                    // also starts with. Prefix cases ignore case; constant cases such as /signin
                    // match only exactly.
                    switch (oldRoute)
                    {

                        case string route when route.StartsWith("/articles/detail", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToArticlesDetail(oldRoute);
                            break;
                        case string route when route.StartsWith("/articles", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToArticles(oldRoute);
                            break;
                        case "/signin":
                            _convertedRoute = ConvertToLogin();
                            break;
                        case "/newsSearch":
                            _convertedRoute = ConvertToSearch();
                            break;
                        case string route when route.StartsWith("/news/detail", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToArticlesDetail(oldRoute);
                            break;
                        case string route when route.StartsWith("/news", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToArticles(oldRoute);
                            break;
                        case "/notification":
                            _convertedRoute = ConvertToNotification();
                            break;
                        case "/albeVio":
                            _convertedRoute = ConvertToAlbeVio();
                            break;
                        case string route when route.StartsWith("/shop/detail", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToArticlesDetail(oldRoute);
                            break;
                        case string route when route.StartsWith("/shop", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToArticles(oldRoute);
                            break;
                        case "/tablon":
                            _convertedRoute = ConvertToClassifieds();
                            break;
                        case string route when route.StartsWith("/customVideoTemplate", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToVideo(oldRoute);
                            break;
                        case string route when route.StartsWith("/respass", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToPassword();
                            break;
                        case string route when route.StartsWith("/facilities/detail", StringComparison.CurrentCultureIgnoreCase):
                            _convertedRoute = ConvertToFacilitiesDetail(oldRoute);
                            break;

                        // These two fixed routes map to the QR path regardless of the configured
                        // one.
                        case "/customTemplate/433927":
                        case "/customTemplate/13269053":
                            _convertedRoute = ConvertToQR();
                            break;
                        // Unrecognised routes pass through after prefix stripping, e.g. /profile
                        // stays /profile.
                        default:
                            _convertedRoute = oldRoute;
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // Keeps the route as it stood after main stripping, not the raw assigned value.
                _convertedRoute = oldRoute;
            }
        }

        /// <summary>
        /// Rebuilds list routes as /articles/type/id. For articles, id and type are the third and
        /// fourth segments: /articles/x/42/list gives /articles/list/42. For news and shop they are
        /// the second and third: /news/7/events gives /articles/events/7.
        /// </summary>
        string ConvertToArticles(string oldRoute)
        {
            var convertedRoute = oldRoute ?? "";
            var type = string.Empty;
            var id = string.Empty;

            oldRoute = oldRoute.StartsWith("/") ? oldRoute.Substring(1) : oldRoute;
            IList<string> lstRoute = oldRoute.Trim().Split('/');
            if (lstRoute.Count > 0)
            {
                switch (lstRoute[0].Trim())
                {
                    // An articles route with fewer than four segments is returned unchanged, e.g.
                    // /articles/5.
                    case "articles" when lstRoute.Count < 4:
                        return convertedRoute;
                    case "articles":
                        type = string.IsNullOrEmpty(lstRoute[3]) ? "" : lstRoute[3];
                        id = !string.IsNullOrEmpty(lstRoute[2]) ? lstRoute[2] : "";
                        break;
                    // News and shop routes need at least three segments; fewer throws on the
                    // index, and the caller's catch keeps the route.
                    case "news":
                    case "shop":
                        type = !string.IsNullOrEmpty(lstRoute[2]) ? lstRoute[2] : "";
                        id = !string.IsNullOrEmpty(lstRoute[1]) ? lstRoute[1] : "";
                        break;
                }
                // A first segment matching no case, compared case-sensitively, leaves type and id
                // empty and yields /articles//.
                convertedRoute = "/articles/" + type + "/" + id;
            }
            return convertedRoute;
        }

        /// <summary>
        /// Maps detail routes to /articles/detail/id, taking the fourth segment for articles, e.g.
        /// /articles/detail/x/99 gives /articles/detail/99, and the third for news and shop, e.g.
        /// /news/detail/12 gives /articles/detail/12.
        /// </summary>
        string ConvertToArticlesDetail(string oldRoute)
        {
            var convertedRoute = oldRoute ?? "";
            var id = string.Empty;

            oldRoute = oldRoute.StartsWith("/") ? oldRoute.Substring(1) : oldRoute;
            IList<string> lstRoute = oldRoute.Trim().Split('/');
            if (lstRoute.Count > 0)
            {
                switch (lstRoute[0].Trim())
                {
                    case "articles" when lstRoute.Count < 4:
                        return convertedRoute;
                    case "articles":
                        id = string.IsNullOrEmpty(lstRoute[3]) ? "" : lstRoute[3];
                        break;
                    case "news":
                    case "shop":
                        id = !string.IsNullOrEmpty(lstRoute[2]) ? lstRoute[2] : "";
                        break;
                }
                convertedRoute = "/articles/detail/" + id;
            }
            return convertedRoute;
        }

        string ConvertToFacilitiesDetail(string oldRoute)
        {
            // Keeps only the last segment, so /facilities/detail/8 stays /facilities/detail/8 and
            // a trailing slash gives an empty id.
            var id = oldRoute?.Split('/')?.LastOrDefault();
            return "/facilities/detail" + "/" + id;
        }

        string ConvertToLogin()
        {
            return "/login";
        }

        string ConvertToSearch()
        {
            return "/search";
        }

        string ConvertToNotification()
        {
            return "/notifications";
        }

        string ConvertToAlbeVio()
        {
            return "/albevio";
        }

        string ConvertToClassifieds()
        {
            return "/classifieds";
        }

        string ConvertToVideo(string oldRoute)
        {
            var convertedRoute = oldRoute ?? "";
            var id = string.Empty;

            oldRoute = oldRoute.StartsWith("/") ? oldRoute.Substring(1) : oldRoute;
            IList<string> lstRoute = oldRoute.Trim().Split('/');
            if (lstRoute.Count > 0)
            {
                // Takes the second segment, so /customVideoTemplate/31 becomes /video/31; a route
                // with a single segment throws on the index and is handled by the caller's catch.
                id = !string.IsNullOrEmpty(lstRoute[1]) ? lstRoute[1] : "";
                convertedRoute = "/video/" + id;
            }
            return convertedRoute;
        }

        string ConvertToPassword()
        {
            // Any route starting with /respass collapses to exactly /respass, dropping further
            // segments.
            return "/respass";
        }

        string ConvertToQR()
        {
            return "/qr";
        }
    }
}
