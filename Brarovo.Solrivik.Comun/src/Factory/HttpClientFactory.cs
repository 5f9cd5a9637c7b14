/*
 * Builds and caches HttpClient instances that send through InetHttpHandler with the stored
 * credentials and one shared cookie container. Default keys its cache by timeout and redirect
 * flag, so callers asking for the same pair share one client. Clear disposes every cached client
 * and starts a fresh cookie container. Built clients keep the username and password read when they
 * were created, so a change of credentials only takes effect for new clients after Clear.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;


namespace Brarovo.Solrivik.Comun.Factory
{
    public class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// Static and shared by every handler built here, so cookies set through one client are
        /// sent by the others until Clear replaces the container.
        /// </summary>
        public static CookieContainer CookieContainer { get; private set; } = new CookieContainer();

        static HttpClientFactory()
        {
            // Do what an Uri would do on the .Net runtime to use DotNetRelativeOrAbsolute.
            // Bug: https://github.com/xamarin/xamarin-macios/issues/3980
            if (Type.GetType("Mono.Runtime") != null)
            {
                // The null-conditional call leaves the runtime unchanged if the private field does
                // not exist.
                typeof(Uri).GetField("useDotNetRelativeOrAbsolute", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField)?.SetValue(null, true);
            }
        }

        /// <summary>
        /// Maps each cache key built in Default to the client created for it.
        /// </summary>
        private readonly Dictionary<string, HttpClient> httpClients =
            new Dictionary<string, HttpClient>();

        public HttpClient Default(double timeoutMilliseconds = 20000, bool fixAndroidAuthenticationRedirects = false)
        {
            var timeoutMilliSeconds = TimeSpan.FromMilliseconds(timeoutMilliseconds);

            // Combines the TimeSpan text with the flag; for example, the default arguments give
            // "00:00:20False".
            var cacheKey = $"{timeoutMilliSeconds}{fixAndroidAuthenticationRedirects}";

            HttpClient httpClient;
            lock (httpClients)
            {
                if (httpClients.TryGetValue(cacheKey, out httpClient))
                    return httpClient;
            }

            ICredentials networkCredentials;

            // In this mode each https host listed in the basicAuthHosts setting gets its own Basic
            // entry, so credentials are offered only to those hosts. Otherwise a single
            // NetworkCredential answers any host and scheme.
            if (fixAndroidAuthenticationRedirects)
            {
                var credentialsCache = new CredentialCache();

                foreach (var httpsHost in GetHosts())
                {
                    // CredentialCache.Add throws on a repeated URI and scheme pair, so an existing
                    // entry is left as it is.
                    if (credentialsCache.GetCredential(httpsHost, "Basic") == null)
                    {
                        credentialsCache.Add(
                            httpsHost,
                            "Basic",
                            new NetworkCredential(
                                CredentialsService.Username,
                                CredentialsService.Password));
                    }
                }

                networkCredentials = credentialsCache;
            }
            else
            {
                networkCredentials = new NetworkCredential(CredentialsService.Username, CredentialsService.Password);
            }

            var handler = new InetHttpHandler
            {
                AllowAutoRedirect = true,
                UseCookies = true,
                CookieContainer = CookieContainer,
                Credentials = networkCredentials
            };

            // Username and password are captured now; a later change in CredentialsService does
            // not reach this cached client.
            httpClient = new HttpClient(handler)
            {
                Timeout = timeoutMilliSeconds
            };

            // Two concurrent first calls with the same key: the last client built is kept.
            lock (httpClients)
            {
                httpClients[cacheKey] = httpClient;
            }

            return httpClient;
        }

        /// <summary>
        /// Cancels in-flight requests before disposing, so callers awaiting them see cancellation.
        /// Clients already handed out become unusable.
        /// </summary>
        public void Clear()
        {
            foreach (var httpClient in httpClients.Values)
            {
                httpClient?.CancelPendingRequests();
                httpClient?.Dispose();
            }

            httpClients.Clear();

            CookieContainer = new CookieContainer();
        }

        private IEnumerable<Uri> GetHosts()
        {
            var authHosts = JsonConvert.DeserializeObject<List<AuthHost>>(ConfigurationFacade.Configuration.General["basicAuthHosts"].ToString());

            var hosts = new List<Uri>();

            foreach (var url in authHosts.Select(ah => ah.Host).Distinct())
            {
                if (Uri.TryCreate("https://" + url, UriKind.Absolute, out Uri uri))
                {
                    hosts.Add(uri);
                }
            }

            return hosts;
        }
    }
}
