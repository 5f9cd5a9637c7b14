using System;
using System.Collections.Generic;
using System.Threading;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Per-request options for the HTTP base services. New instances show a retry modal and use
    /// Basic Inet authentication unless told otherwise.
    /// </summary>
    public class ServiceConfiguration
    {
        public bool UseCache { get; set; }

        public bool InvalidateCache { get; set; }

        public bool LoadingOverlay { get; set; }

        /// <summary>
        /// On by default, so silent requests must turn it off explicitly.
        /// </summary>
        public bool RetryModal { get; set; } = true;

        public bool RetryToast { get; set; }

        public bool AvoidBackendExceptionHandling { get; set; }

        public bool AvoidExceptionHandling { get; set; }

        public bool AvoidAuthenticationHandling { get; set; }

        public bool AvoidPopupException { get; set; }

        public CancellationToken CancellationToken { get; set; }

        public bool RequireMoreTimeout { get; set; }

        public TimeSpan? CustomTimeout { get; set; }

        public IDictionary<string, string> RequestHeaders { get; set; }

        /// <summary>
        /// On by default. The OpenID and location requests turn it off.
        /// </summary>
        public bool BasicAuthInet { get; set; } = true;

        /// <summary>
        /// On by default. The public, OIM and OpenAM requests turn it off, so they go without the
        /// Inet OAuth (bearer) credentials.
        /// </summary>
        public bool OAuthInet { get; set; } = true;

        public bool FixAndroidAuthenticationRedirects { get; set; }

        /// <summary>
        /// Cookie header value sent with the request (downloads of protected files).
        /// </summary>
        public string Cookies { get; set; }

        /// <summary>
        /// Builds a new instance on every access, so changes do not leak between requests.
        /// </summary>
        public static ServiceConfiguration Default => new ServiceConfiguration();
    }

    public class ServiceConfigurationOim : ServiceConfiguration
    {
        public bool AvoidCaptchaExceptionHandling { get; set; }
    }
}
