/*
 * Adds headers to every request sent through the factory's clients. Non-public URLs get
 * authorization and, for Tablon, a CSRF header. The app status URL gets no-cache headers. Every
 * request gets a language and a user agent, and GraphQL calls get the current site header.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Factory
{
    public class InetHttpHandler : HttpClientHandler
    {
        private Logger log = LoggerFactory.GetLogger(typeof(InetHttpHandler));
        private const string LOG_FORMAT = "{0} [{1}]: {2}";

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var requestUri = request.RequestUri.AbsoluteUri;

            // Public URLs get neither an Authorization header nor a CSRF header.
            if (!RouterUtils.IsPublicUrl(requestUri))
            {
				// A bearer token goes only to Liferay or GraphQL URLs, and only when OpenId auth
				// is on; every other protected URL gets Basic.
				if (Globals.IsOpenIdAuth && (RouterUtils.IsLiferayUrl(requestUri) || RouterUtils.IsGraphQLUrl(requestUri)))
                {
                    request.Headers.Authorization = CredentialsService.AuthenticationBearerHeaderValue;
                }
                else
                {
                    request.Headers.Authorization = CredentialsService.AuthenticationBasicHeaderValue;
                }

                var csrfToken = (string)ConfigurationFacade.Configuration.Tablon["csrfToken"];

                // Both the CSRF header name and the token come from the Tablon configuration; a
                // blank token adds nothing.
                if (RouterUtils.IsTablonUrl(requestUri) && !string.IsNullOrWhiteSpace(csrfToken))
                {
                    request.AddHeader((string)ConfigurationFacade.Configuration.Tablon["csrfHeader"], csrfToken);
                }
            }

            if (RouterUtils.IsAppStatusUrl(request.RequestUri.AbsoluteUri))
            {
                request.AddHeader("Cache-Control", "no-cache, no-store");
                request.AddHeader("Pragma", "no-cache");
            }

            request.AddHeader("Accept-Language", LocalizeService.GetLocale());

			var userAgent = RouterUtils.GetUserAgent();
			// TryAddWithoutValidation does not throw on a user agent string that the strict header
			// parser would reject.
			request.Headers.TryAddWithoutValidation("User-Agent", userAgent);

			// A site header already on the request wins, and nothing is added while no current
			// site value is set.
			if (!request.Headers.Contains(SiteHeadersGlobals.Name) && RouterUtils.IsGraphQLUrl(request.RequestUri.AbsoluteUri) && SiteHeadersGlobals.CurrentSiteValue != null)
			{
				request.AddHeader(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
			}

			return await base.SendAsync(request, cancellationToken);
        }
    }
}
