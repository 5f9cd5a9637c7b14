/*
 * Sends the app's HTTP traffic on Android through a handler that skips certificate and hostname
 * checks. Before each send, it picks auth and extra headers by the URL's category from
 * RouterUtils. Basic, OAuth or bearer credentials come from CredentialsService, and the Tablon
 * CSRF token comes from configuration. The request is then passed to the base
 * AndroidClientHandler. A timestamped log of the request, the status and any JSON body is printed
 * once the send finishes or fails.
 */
using Android.Net;
using Brarovo.Solrivik.Comun.Factory;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Android.Net;
using Javax.Net.Ssl;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Droid.Services
{
    class IgnoreSSLClientHandler : AndroidClientHandler
    {
        /// <summary>
        /// Each log line is timestamp, type name, then message.
        /// </summary>
        private const string LOG_FORMAT = "{0} [{1}]: {2}";

        /// <summary>
        /// GetInsecure(1000, null) uses a 1000 ms handshake timeout and no session cache, and
        /// returns a factory that does not validate certificates.
        /// </summary>
        protected override SSLSocketFactory ConfigureCustomSSLSocketFactory(HttpsURLConnection connection)
        {
            return SSLCertificateSocketFactory.GetInsecure(1000, null);
        }

        /// <summary>
        /// Every connection gets a verifier that accepts any hostname.
        /// </summary>
        protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
        {
            return new IgnoreSSLHostnameVerifier();
        }

        /// <summary>
        /// Resolved once, when the handler is constructed, so the global IOAuthOpenAMService must
        /// already be registered with DependencyService by then.
        /// </summary>
        private IOAuthOpenAMService openAMService = DependencyService.Get<IOAuthOpenAMService>(DependencyFetchTarget.GlobalInstance);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            System.Diagnostics.Debug.Print("Request: " + request.Method + " " + request.RequestUri);

            // Public, OIM-public and user-location URLs skip this whole block, so they get neither
            // an Authorization nor a CSRF header.
            var requestUri = request.RequestUri.AbsoluteUri;
            if (!RouterUtils.IsPublicUrl(requestUri) && !RouterUtils.IsOIMPublicUrl(requestUri) && !RouterUtils.IsUserLocationUrl(requestUri))
            {
                // OAuth endpoints take Basic with the OAuth token from CredentialsService;
                // candidate and personal-area URLs always take the plain Basic credentials,
                // whatever the OpenAM setting.
                if (RouterUtils.IsOAuthUrl(requestUri))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", CredentialsService.GetOAuthTokenBase64());
                }
                else if (RouterUtils.IsCandidateUrl(requestUri) || RouterUtils.IsPersonalAreaUrl(requestUri))
                {
                    request.Headers.Authorization = CredentialsService.AuthenticationBasicHeaderValue;
                }
                else
                {
                    if (Globals.IsOpenAMoAuth)
                    {
                        // The refresh is awaited before the bearer header is read, so an expired
                        // id token is renewed before it is sent.
                        if (openAMService.HasExpiredIdToken())
                        {
                            await openAMService.UpdateAuthenticateRefreshTokenAsync();
                        }

                        request.Headers.Authorization = CredentialsService.AuthenticationBearerHeaderValue;
                    }
                    else
                    {
                        request.Headers.Authorization = CredentialsService.AuthenticationBasicHeaderValue;
                    } 
                }
                // Only reached for non-public URLs; both the header name and the token value come
                // from the Tablon configuration dictionary, and a blank token adds nothing.
                if (RouterUtils.IsTablonUrl(requestUri))
                {
                    object csrfTokenObj = ((Dictionary<string, object>)ConfigurationFacade.Configuration.Tablon)["csrfToken"];
                    if (!string.IsNullOrWhiteSpace((string)csrfTokenObj))
                    {
                        request.AddHeader(
                            (string)((Dictionary<string, object>)ConfigurationFacade.Configuration.Tablon)["csrfHeader"],
                            (string)csrfTokenObj
                        );
                    }
                }
            }

            // Applies to every app-status request, public or not, so its result is not served from
            // a cache.
            if (RouterUtils.IsAppStatusUrl(request.RequestUri.AbsoluteUri))
            {
                request.AddHeader("Cache-Control", "no-cache, no-store");
                request.AddHeader("Pragma", "no-cache");
            }

            request.AddHeader("Accept-Language", LocalizeService.GetLocale());
            var userAgent = RouterUtils.GetUserAgent();
            // TryAddWithoutValidation keeps a User-Agent value that does not fit the header
            // grammar from being rejected.
            request.Headers.TryAddWithoutValidation("User-Agent", userAgent);
            // The site header goes only on GraphQL URLs, only when the request does not already
            // carry it and only when a current site value is set.
            if (!request.Headers.Contains(SiteHeadersGlobals.Name) && RouterUtils.IsGraphQLUrl(request.RequestUri.AbsoluteUri) && SiteHeadersGlobals.CurrentSiteValue != null)
            {
                request.AddHeader(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
            }

            // The log is built up here and printed in the finally block, so a failed send still
            // prints the request line.
            var responseBuilder = new StringBuilder();
            try
            {
                // Log lines are tagged with InetHttpHandler's full name, not this class's.
                responseBuilder.Append(string.Format(LOG_FORMAT, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), typeof(InetHttpHandler).FullName, $"Request {request.Method} {request.RequestUri}\n"));
                var response = await base.SendAsync(request, cancellationToken);
                responseBuilder.Append(string.Format(LOG_FORMAT, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), typeof(InetHttpHandler).FullName, $"Status: {response?.StatusCode}\n"));
                // For JSON responses, the whole body is read as a string for the log before the
                // response is returned.
                if (response?.Content?.Headers?.ContentType?.MediaType == "application/json")
                {
                    responseBuilder.Append(string.Format(LOG_FORMAT, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), typeof(InetHttpHandler).FullName, $"Response:\n{await response.Content.ReadAsStringAsync()}"));
                }
                return response;
            }
            finally
            {
                System.Diagnostics.Debug.Print($"{responseBuilder}");
            }
        }
    }
    /// <summary>
    /// Extends Java.Lang.Object so Android can call it as a Java IHostnameVerifier; Verify returns
    /// true for every host and session.
    /// </summary>
    class IgnoreSSLHostnameVerifier : Java.Lang.Object, IHostnameVerifier
    {
        public bool Verify(string hostname, ISSLSession session)
        {
            return true;
        }
    }
}
