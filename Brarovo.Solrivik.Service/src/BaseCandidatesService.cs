/*
 * Base for services that call the candidates backend: it builds request URLs on the candidates
 * base address and turns non-success responses into exceptions that carry trace properties.
 * PrepareUrl appends the path and an escaped query string. CheckResponse maps a 401 to an
 * authentication exception with code 1019. Any other non-200 status becomes a GenericException,
 * built from the error body when it parses and from a fixed connection error otherwise. Both
 * exceptions record the current username when one is known.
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
    public abstract class BaseCandidatesService : BaseServiceDecorator
    {
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            // An empty dictionary is treated like null, so no trailing question mark is added.
            bool hasParameters = parameters != null && parameters.Count > 0;

            Uri uri = new Uri(RouterUtils.GetBaseUrlCandidates());
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }

            var url = uri.AbsoluteUri;

            if (hasParameters)
            {
                // Only values are escaped and keys go in as given, so q = "a b" and n = "1" give
                // ?q=a%20b&n=1, in the dictionary's enumeration order.
                return url + "?" + string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            }

            return url;
        }

        protected override void CheckResponse(string payload, HttpResponseMessage response, string url)
        {
            // Unauthorized is checked first, so it never goes through error-body parsing.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw CreateAuthenticationException(response, url, payload);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseError error = null;
                try
                {
                    error = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseError>(payload);
                }
                finally
                {
                    // Because this throw sits in finally, a payload that fails to deserialize
                    // still ends here with error left null, and this exception replaces the
                    // parsing one.
                    throw CreateException(error, response, url, payload);
                }
            }
        }

        private Comun.Exceptions.AuthenticationException CreateAuthenticationException(HttpResponseMessage response, string url, string payload)
        {
            var error = new ResponseError()
            {
                Error = TextResources.popup_description_noAuthError,
                Code = 1019.ToString()
            };
            var properties = new Dictionary<string, string>()
            {
                { "class", nameof(BasePublicService) },
                { "method", nameof(CheckResponse) },
                { "exception", nameof(Comun.Exceptions.AuthenticationException) },
                { "url", url },
                { "response", response?.ToString() },
                { "payload", payload }
            };
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            return new Comun.Exceptions.AuthenticationException()
            {
                CodeError = 1019,
                ResponseData = error,
                TraceProperties = properties
            };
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
                // Without a parsed body, the status code name becomes the message, and a
                // connection error code and localized text are filled into ResponseData.
                exception = new GenericException(response.StatusCode.ToString(), response.RequestMessage?.RequestUri?.AbsolutePath)
                {
                    CodeError = CodeError.CANDIDTATES_NO_CONNECTION_ERROR
                };
                exception.ResponseData.Code = CodeError.CANDIDTATES_NO_CONNECTION_ERROR.ToString();
                exception.ResponseData.Message = TextResources.popup_description_error_backend_connection;
            }

            // These pairs become the exception's TraceProperties for error tracking.
            var properties = new Dictionary<string, string>()
            {
                { "class", nameof(BaseCandidatesService) },
                { "method", nameof(CheckResponse) },
                { "exception", "CandidateException" },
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
