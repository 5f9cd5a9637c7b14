/*
 * Builds request URLs on the OAuth/OpenAM base address and turns every non-OK HTTP response into
 * an OpenAMException, overriding two BaseService hooks. CheckResponse tries to read the body as a
 * ResponseOpenAMError. CreateOpenAMException then builds either an exception from that parsed
 * error or a fallback with code 1030 and a localized connection message, and attaches trace
 * properties for the request.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    using Exceptions;
    using Localization;
    using Model;
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Utils;

    /// <summary>
    /// Base service oauth/openam.
    /// </summary>
    public abstract class BaseServiceOAuthOpenAM : BaseService
    {
        /// <summary>
        /// Null or empty parameters add no query string, since null?.Count &gt; 0 is false. Only
        /// values are escaped, in dictionary order: {"q": "a b"} appends ?q=a%20b to the absolute
        /// URI.
        /// </summary>
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            var baseUrl = RouterUtils.GetBaseUrlOAuthOpenAM();
            var hasParameters = parameters?.Count > 0;
            var uri = new Uri(baseUrl);
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }

            var url = uri.AbsoluteUri;
            if (hasParameters)
            {
                return $"{url}?{string.Join("&", parameters.Select(x => $"{x.Key}={Uri.EscapeDataString(x.Value)}"))}";
            }
            return url;
        }

        protected override void CheckResponse(string payload, HttpResponseMessage response, string url)
        {
            // Only status 200 passes; any other code throws, including other 2xx codes such as
            // 204.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseOpenAMError responseOpenAMError = null;
                try
                {
                    responseOpenAMError = JsonConvert.DeserializeObject<ResponseOpenAMError>(payload);
                }
                finally
                {
                    // Throwing inside finally also replaces any exception from DeserializeObject,
                    // so an unparsable body still ends in the fallback exception with
                    // responseOpenAMError left null.
                    throw CreateOpenAMException(responseOpenAMError, response, url, payload);
                }
            }
        }

        private OpenAMException CreateOpenAMException(ResponseOpenAMError openAMError, HttpResponseMessage response, string url, string payload)
        {
            var exception = openAMError != null
                ? new OpenAMException(openAMError, response.StatusCode.ToString(), response.RequestMessage?.RequestUri?.AbsolutePath, response.Headers)
                : new OpenAMException(response.StatusCode.ToString(), 1030.ToString(), TextResources.popup_description_error_backend_connection, response.RequestMessage?.RequestUri?.AbsolutePath, response.Headers) { CodeError = 1030 };

            var properties = new Dictionary<string, string>
                {
                    { "class", "BaseServiceOpenAM" },
                    { "method", "CheckResponse" },
                    { "exception", "OpenAMException" },
                    { "message", exception.Message },
                    { "url", url },
                    { "response", response?.ToString() },
                    { "payload", payload }
                };

            // The username entry is added only when one is set, so the properties hold seven or
            // eight entries.
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            exception.TraceProperties = properties;
            return exception;
        }
    }
}
