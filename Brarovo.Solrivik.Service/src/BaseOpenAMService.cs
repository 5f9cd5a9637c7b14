/*
 * Base for services that call the OpenAM endpoint: it resolves relative paths against the OpenAM
 * base address and turns any non-200 response into an OpenAMException. The exception is built from
 * the OpenAM error body when that deserializes, or from a fixed code 1032 and a connection message
 * otherwise. It keeps the response headers and trace properties, including the username when
 * known.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service
{
    public class BaseOpenAMService : BaseServiceDecorator
    {
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            // The test is a substring match, so any pattern containing http is returned unchanged
            // as a full address, and a null or empty pattern is returned as is. Query parameters
            // are never added in this class.
            if (string.IsNullOrEmpty(urlPattern) || urlPattern.Contains("https") || urlPattern.Contains("http"))
            {
                return urlPattern;
            }
            else
            {
                var uri = new System.Uri(RouterUtils.GetEndpointOpenAM());
                {
                    if (!string.IsNullOrWhiteSpace(urlPattern))
                    {
                        uri = uri.Append(urlPattern);
                    }
                }

                return uri.AbsoluteUri;
            }
        }

        /// <summary>
        /// Every status other than 200, including 401, goes through the same OpenAM error path.
        /// </summary>
        protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
        {
            ResponseOpenAMError error = null;

            if (response.StatusCode != HttpStatusCode.OK)
            {
                try
                {
                    error = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseOpenAMError>(payload);
                }
                finally
                {
                    // If deserialization throws, finally still runs and this throw replaces that
                    // exception, so the fallback with a null error is used.
                    throw CreateOpenAMException(error, response, url, payload);
                }
            }
        }

        private OpenAMException CreateOpenAMException(ResponseOpenAMError openAMError, HttpResponseMessage response, string url, string payload)
        {
            OpenAMException exception;
            if (openAMError != null)
            {
                exception = new OpenAMException(openAMError, response.StatusCode.ToString(), response.RequestMessage?.RequestUri?.AbsolutePath, response.Headers);
            }
            else
            {
                exception = new OpenAMException(response.StatusCode.ToString(), 1032.ToString(), TextResources.popup_description_error_backend_connection, response.RequestMessage?.RequestUri?.AbsolutePath, response.Headers)
                {
                    CodeError = 1032
                };
            }

            var properties = new Dictionary<string, string>()
            {
                { "class", "BaseServiceOpenAM" },
                { "method", nameof(CheckResponse) },
                { "exception", nameof(OpenAMException) },
                { "message", exception.Message },
                { "url", url },
                { "response", response?.ToString() },
                { "payload", payload }
            };
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            exception.TraceProperties = properties;
            return exception;
        }
    }
}
