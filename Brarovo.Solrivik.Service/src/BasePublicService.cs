/*
 * Base for services that call the public site backend: it builds request URLs and turns any
 * non-200 response into a GenericException. Full addresses are used as given, relative paths are
 * appended to the public base address, and parameters become an escaped query string. The
 * exception comes from the error body when that deserializes. Otherwise it carries code 1017 and a
 * connection message, with trace properties that include the username when known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service
{
    public abstract class BasePublicService : BaseServiceDecorator
    {
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            bool hasParameters = parameters != null && parameters.Count > 0;
            Uri uri;
            // urlPattern must not be null, since Contains runs before any null check. The match is
            // on the substring http, so a pattern containing it anywhere is parsed as a full
            // address.
            if (urlPattern.Contains("https") || urlPattern.Contains("http"))
            {
                uri = new Uri(urlPattern);
            }
            else
            {
                uri = new Uri(RouterUtils.GetBaseUrlBrarovoCom());
                if (!string.IsNullOrWhiteSpace(urlPattern))
                {
                    uri = uri.Append(urlPattern);
                }
            }

            var url = uri.AbsoluteUri;

            if (hasParameters)
            {
                // Values are escaped and keys are not, so a value containing & or = cannot split
                // the query, but keys must already be URL-safe.
                return url + "?" + string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            }

            return url;
        }

        protected override void CheckResponse(string payload, HttpResponseMessage response, string url)
        {
            // Unlike the candidates base, a 401 is not special-cased here and follows the generic
            // error path.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseError error = null;
                try
                {
                    error = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseError>(payload);
                }
                finally
                {
                    // If deserialization throws, this throw in finally replaces that exception,
                    // and error is still null.
                    throw CreateException(error, response, url, payload);
                }
            }
        }

        private GenericException CreateException(ResponseError error, HttpResponseMessage response, string url, string payload)
        {
            GenericException exception = null;
            if (error != null)
            {
                exception = new GenericException(error, error.Code, response.RequestMessage?.RequestUri?.AbsolutePath);
            }
            else
            {
                exception = new GenericException(response.StatusCode.ToString(), response.RequestMessage?.RequestUri?.AbsolutePath)
                {
                    CodeError = 1017
                };
                exception.ResponseData.Code = 1017.ToString();
                exception.ResponseData.Message = TextResources.popup_description_error_backend_connection;
            }

            var properties = new Dictionary<string, string>()
            {
                { "class", nameof(BasePublicService) },
                { "method", nameof(CheckResponse) },
                { "exception", "PublicException" },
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
