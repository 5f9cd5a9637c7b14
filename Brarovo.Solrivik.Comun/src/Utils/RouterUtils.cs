using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Every back-end address of the app, built from ConfigurationFacade.Configuration on each
    /// call, and the checks that tell which back-end an address belongs to. Hosts of the INET
    /// servers are a configured key plus the domain of the current location (for example
    /// "https://inet-mobile." + "corporate.example"); the other back-ends have full addresses in
    /// their own sections.
    /// </summary>
    public static class RouterUtils
    {
        /// <summary>
        /// Image the back-end falls back to when the requested one is missing.
        /// </summary>
        public enum ErrorImageEnum
        {
            app_64,
            emptySearch,
            empty_list,
            noResults,
            Search,
            Animation,
            BT_OBSERVATION,
            OIMDefaultError
        }

        private const string ERROR_IMAGE_PARAMETER = "errorImage";

        private static readonly Regex RelativeUrlsRegex = new Regex(@"\b(?<Attribute>src|href)\s*=\s*(?<Quote>[\x27\x22])/(?!/)");

        #region Base urls

        /// <summary>
        /// INET server: "inetmobileKey" plus the domain of the current location.
        /// </summary>
        public static string GetBaseUrl()
        {
            return GetGeneral("inetmobileKey") + LocalizeService.GetDomain();
        }

        public static string GetBaseUrlLiferay()
        {
            return GetBaseUrl() + GetGeneral("liferay");
        }

        public static string GetBaseUrlGraphQL()
        {
            return GetBaseUrl() + (string)GetInetGeco()["urlGraphQL"];
        }

        public static string GetPublicBaseUrlGraphQL()
        {
            return GetBaseUrl() + (string)ConfigurationFacade.Configuration.Public["urlGraphQL"];
        }

        public static string GetBaseUrlBrarovoCom()
        {
            return GetGeneral("brarovoComKey") + LocalizeService.GetDomain();
        }

        public static string GetAppStatusUrl()
        {
            return GetGeneral("staticKey") + LocalizeService.GetDomain() + GetGeneral("appStatus");
        }

        public static string GetBaseUrlCandidates()
        {
            return (string)ConfigurationFacade.Configuration.Candidates["endpointCandidates"];
        }

        public static string GetEndpointOpenAM()
        {
            return (string)ConfigurationFacade.Configuration.OpenAM["endpointOpenAM"];
        }

        public static string GetBaseUrlOAuthOpenAM()
        {
            return (string)ConfigurationFacade.Configuration.OpenAM["urlOAuth"];
        }

        public static string GetEndpointBoostTheChange()
        {
            return (string)ConfigurationFacade.Configuration.BoostTheChange["endpointBoostTheChange"];
        }

        /// <summary>
        /// Tablon (and WeShare) server: the Tablon "key" plus the domain of the current location
        /// plus the Tablon "url" path.
        /// </summary>
        public static string GetBaseUrlTablon()
        {
            return (string)ConfigurationFacade.Configuration.Tablon["key"] + LocalizeService.GetDomain() + (string)ConfigurationFacade.Configuration.Tablon["url"];
        }

        /// <summary>
        /// Address that hands the user's InStories data of the given site.
        /// </summary>
        public static string GetDownloadInStoriesDataUrl(string siteId)
        {
            return GetBaseUrl() + (string)ConfigurationFacade.Configuration.InStories["urlDownloadData"]
                + "?" + SiteHeadersGlobals.Name + "=" + Uri.EscapeDataString(siteId ?? string.Empty);
        }

        #endregion

        #region Paths to urls

        /// <summary>
        /// A path of the INET server as a full address. Full addresses and empty values are
        /// returned as they are.
        /// </summary>
        public static string GetUriFromPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || IsExternalURL(path))
            {
                return path;
            }

            return GetBaseUrl() + (path.StartsWith("/") ? path : "/" + path);
        }

        /// <summary>
        /// A document path of the GraphQL back-end as a full address. Full addresses and empty
        /// values are returned as they are.
        /// </summary>
        public static string GetUriFromPathGraphQL(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || IsExternalURL(path))
            {
                return path;
            }

            return GetBaseUrlMediaGraphQL() + (path.StartsWith("/") ? path : "/" + path);
        }

        /// <summary>
        /// A media path of the GraphQL back-end as a full address. With an error image, the
        /// address asks the back-end for that image when the media is missing. An empty path gives
        /// null.
        /// </summary>
        public static string GetGraphQLUrlImage(this string path, ErrorImageEnum? errorImage = null)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            var url = GetUriFromPathGraphQL(path);
            if (errorImage.HasValue)
            {
                url += (url.Contains("?") ? "&" : "?") + ERROR_IMAGE_PARAMETER + "=" + errorImage.Value;
            }

            return url;
        }

        /// <summary>
        /// Profile photos are media of the GraphQL back-end.
        /// </summary>
        public static string GetUrlImageProfile(string path)
        {
            return path.GetGraphQLUrlImage();
        }

        /// <summary>
        /// WeShare users are employees, so their image is their profile photo.
        /// </summary>
        public static string GetWeShareUserUrlImage(this string path)
        {
            return GetUrlImageProfile(path);
        }

        /// <summary>
        /// Players that cannot send headers get the site of a GraphQL media in its address.
        /// </summary>
        public static string InsertSiteIdGraphQLUrlsContent(string url, string siteId)
        {
            if (string.IsNullOrWhiteSpace(url) || !IsGraphQLUrl(url))
            {
                return url;
            }

            return url + (url.Contains("?") ? "&" : "?") + SiteHeadersGlobals.Name + "=" + Uri.EscapeDataString(siteId ?? string.Empty);
        }

        /// <summary>
        /// Web views that cannot send headers get the site in every GraphQL address inside an HTML
        /// content.
        /// </summary>
        public static string InsertSiteIdGraphQLHtmlUrlsContent(this string html, string siteId)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            var graphQLUrls = new Regex(@"(?<Quote>[\x27\x22])(?<Url>" + Regex.Escape(GetBaseUrl() + (string)GetInetGeco()["url"]) + @"[^\x27\x22]*)\k<Quote>", RegexOptions.IgnoreCase);
            return graphQLUrls.Replace(html, match => match.Groups["Quote"].Value + InsertSiteIdGraphQLUrlsContent(match.Groups["Url"].Value, siteId) + match.Groups["Quote"].Value);
        }

        /// <summary>
        /// Turns the server-relative src and href of an HTML content into full addresses of the
        /// INET server.
        /// </summary>
        public static string ReplaceUrlsContent(this string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            var baseUrl = GetBaseUrl();
            return RelativeUrlsRegex.Replace(html, match => match.Groups["Attribute"].Value + "=" + match.Groups["Quote"].Value + baseUrl + "/");
        }

        /// <summary>
        /// Web views that cannot send the Authorization header get the user's credentials in the
        /// addresses of the INET server inside an HTML content.
        /// </summary>
        public static string InsertAutheticationUrlsContent(this string html)
        {
            if (string.IsNullOrEmpty(html) || string.IsNullOrEmpty(CredentialsService.Username))
            {
                return html;
            }

            var baseUri = new Uri(GetBaseUrl());
            var userInfo = Uri.EscapeDataString(CredentialsService.Username) + ":" + Uri.EscapeDataString(CredentialsService.Password ?? string.Empty);
            var authenticatedBaseUrl = baseUri.Scheme + "://" + userInfo + "@" + baseUri.Authority;

            return html.Replace(baseUri.Scheme + "://" + baseUri.Authority, authenticatedBaseUrl);
        }

        /// <summary>
        /// Name a route is tracked under: the path of a full address, or the route itself without
        /// its query.
        /// </summary>
        public static string NameGAMapper(string route)
        {
            if (string.IsNullOrEmpty(route))
            {
                return route;
            }

            if (IsExternalURL(route) && Uri.TryCreate(route, UriKind.Absolute, out Uri uri))
            {
                return uri.Host + uri.AbsolutePath;
            }

            var queryIndex = route.IndexOf('?');
            return queryIndex >= 0 ? route.Substring(0, queryIndex) : route;
        }

        #endregion

        #region Tablon token

        /// <summary>
        /// Keeps the CSRF token a Tablon answer carries in its configured header, so the next
        /// Tablon calls send it back.
        /// </summary>
        public static void InsertTokenTablon(HttpResponseMessage response)
        {
            var csrfHeader = (string)ConfigurationFacade.Configuration.Tablon["csrfHeader"];
            if (response != null && response.Headers.TryGetValues(csrfHeader, out IEnumerable<string> values))
            {
                var token = values.FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(token))
                {
                    ConfigurationFacade.Configuration.Tablon["csrfToken"] = token;
                }
            }
        }

        #endregion

        #region Headers

        public static KeyValuePair<string, string> GetLanguageHeader()
        {
            return new KeyValuePair<string, string>("Accept-Language", LocalizeService.GetLocale());
        }

        public static string GetUserAgent()
        {
            return $"INET/{PlatformService.AppVersion} ({Device.RuntimePlatform} {PlatformService.GetOSVersion()}; {PlatformService.GetDeviceModel()})";
        }

        /// <summary>
        /// Changes with every version of the app, so addresses carrying it skip the caches of an
        /// older version.
        /// </summary>
        public static string GetAppVersionTimestamp()
        {
            return PlatformService.AppVersionBuild;
        }

        #endregion

        #region Checks

        /// <summary>
        /// A full http or https address, as opposed to a path or an app route.
        /// </summary>
        public static bool IsExternalURL(string url)
        {
            return !string.IsNullOrWhiteSpace(url)
                && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Addresses called without the user's credentials: the public GraphQL back-end and the
        /// public company site.
        /// </summary>
        public static bool IsPublicUrl(string url)
        {
            return StartsWith(url, GetPublicBaseUrlGraphQL()) || StartsWith(url, GetBaseUrlBrarovoCom());
        }

        public static bool IsLiferayUrl(string url)
        {
            return StartsWith(url, GetBaseUrlLiferay());
        }

        /// <summary>
        /// Any address of the GraphQL back-end: its endpoint and its media.
        /// </summary>
        public static bool IsGraphQLUrl(string url)
        {
            return StartsWith(url, GetBaseUrl() + (string)GetInetGeco()["url"]);
        }

        public static bool IsTablonUrl(string url)
        {
            return StartsWith(url, GetBaseUrlTablon());
        }

        public static bool IsAppStatusUrl(string url)
        {
            return StartsWith(url, GetAppStatusUrl());
        }

        public static bool IsCandidateUrl(string url)
        {
            return StartsWith(url, GetBaseUrlCandidates());
        }

        public static bool IsOAuthUrl(string url)
        {
            return StartsWith(url, GetBaseUrlOAuthOpenAM());
        }

        /// <summary>
        /// The user services of OIM carry the user's credentials in the body, not in a header.
        /// </summary>
        public static bool IsOIMPublicUrl(string url)
        {
            return StartsWith(url, GetBaseUrl() + "/api/user/");
        }

        /// <summary>
        /// The location detection that LocationService calls before the user signs in.
        /// </summary>
        public static bool IsUserLocationUrl(string url)
        {
            return StartsWith(url, GetGeneral("inetmobileKey") + GetGeneral("cn") + (string)ConfigurationFacade.Configuration.Language["urlLocationDetection"]);
        }

        public static bool IsPersonalAreaUrl(string url)
        {
            return ContainsAny(url, ConfigurationFacade.Configuration.PersonalArea["urlPathDomains"], (u, domain) => u.StartsWith(domain, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Pages that must be opened in the browser rather than inside the app.
        /// </summary>
        public static bool IsUrlShowExternal(string url)
        {
            return ContainsAny(url, ConfigurationFacade.Configuration.General["pathsShowExternal"], (u, path) => u.Contains(path));
        }

        /// <summary>
        /// Pages whose target="_blank" links must open a new web view.
        /// </summary>
        public static bool IsUrlTargetBlankCreateWebView(string url)
        {
            return ContainsAny(url, ConfigurationFacade.Configuration.General["pathsTargetBlank"], (u, path) => u.Contains(path));
        }

        /// <summary>
        /// Downloads that need the cookies of the web view session.
        /// </summary>
        public static bool IsUrlDownloadCookies(string url)
        {
            return ContainsAny(url, ConfigurationFacade.Configuration.General["pathsDownloadCookies"], (u, path) => u.Contains(path));
        }

        public static bool IsPDFUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            var path = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : url.Split('?')[0];
            return path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        private static string GetGeneral(string key)
        {
            return (string)ConfigurationFacade.Configuration.General[key];
        }

        private static JObject GetInetGeco()
        {
            return (JObject)ConfigurationFacade.Configuration.General["inetgeco"];
        }

        private static string GetBaseUrlMediaGraphQL()
        {
            return GetBaseUrl() + (string)GetInetGeco()["urlImagenes"];
        }

        private static bool StartsWith(string url, string baseUrl)
        {
            return !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(baseUrl) && url.StartsWith(baseUrl, StringComparison.OrdinalIgnoreCase);
        }

        private static bool ContainsAny(string url, object configuredList, Func<string, string, bool> matches)
        {
            if (string.IsNullOrEmpty(url) || !(configuredList is JArray list))
            {
                return false;
            }

            return list.Select(item => item.ToString()).Any(item => !string.IsNullOrEmpty(item) && matches(url, item));
        }
    }
}
