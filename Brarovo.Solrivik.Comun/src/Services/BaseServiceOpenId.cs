/*
 * Builds request URLs from the configured OpenId base address and turns every non-OK HTTP response
 * into an OpenIdException. PrepareUrl joins the base address, an optional path and escaped query
 * parameters. CheckResponse tries to read the error body as a ResponseOpenIdError, then hands it
 * to CreateOpenIdException, which picks the exception form and attaches trace properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// OpenID Api service.
    /// </summary>
    public abstract class BaseServiceOpenId : BaseService
    {
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            // The base address always comes from the OpenId configuration entry, whatever host the
            // shared BaseService would use.
            string baseUrl = ConfigurationFacade.Configuration.OpenId["url"].ToString();
            bool addParameters = parameters != null && parameters.Count > 0;

            // A blank urlPattern leaves the base address unchanged instead of appending an empty
            // segment.
            Uri uri = new Uri(baseUrl);
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }

            string url = uri.AbsoluteUri;

            // Null or empty parameters give the URL with no trailing "?".
            if (addParameters)
            {
                // Only values are escaped, keys are not; for example parameters a="x y" and b="1"
                // append "?a=x%20y&b=1".
                return url + "?" + string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            }

            return url;
        }

        /// <summary>
        /// Checks the HTTP response.
        /// </summary>
        /// <exception cref="T:Brarovo.Inet.Comun.Exceptions.OpenIdException">Thrown when the response is not OK.</exception>
        /// <param name="payload">Payload.</param>
        /// <param name="response">Response.</param>
        /// <param name="url"></param>
        protected override void CheckResponse(string payload, HttpResponseMessage response, string url)
        {
            // Every status other than 200 counts as a failure, including other 2xx codes.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseOpenIdError openIdError = null;
                // If deserialization throws, the throw in the finally block replaces that
                // exception, so callers still receive an OpenIdException, built with a null error.
                try
                {
                    openIdError = JsonConvert.DeserializeObject<ResponseOpenIdError>(payload);
                }
                finally
                {
                    throw CreateOpenIdException(openIdError, response, url, payload);
                }
            }
        }

        private OpenIdException CreateOpenIdException(ResponseOpenIdError openIdError, HttpResponseMessage response, string url, string payload)
        {
            OpenIdException exception;
            // A parsed error body supplies its own details; otherwise a generic OPENID_ERROR with
            // the backend connection text is used.
            if (openIdError != null)
            {
                exception = new OpenIdException(openIdError, response.StatusCode.ToString(), response.RequestMessage?.RequestUri?.AbsolutePath);
            }
            else
            {
                exception = new OpenIdException(response.StatusCode.ToString(),
                    CodeError.OPENID_ERROR.ToString(),
                    TextResources.popup_description_error_backend_connection,
                    response.RequestMessage?.RequestUri?.AbsolutePath)
                {
                    CodeError = CodeError.OPENID_ERROR
                };
            }

            var exceptionInfo = new Dictionary<string, string>
            {
                {"class","BaseServiceOpenId"},
                {"method","CheckResponse"},
                {"exception", "OpenIdException"},
                {"message",exception.Message},
                {"url", url},
                {"response",response?.ToString()},
                {"payload", payload}
            };
            // The username is added only when one is known, so the trace holds no null username
            // entry.
            if (CredentialsService.Username != null)
            {
                exceptionInfo.Add("username", CredentialsService.Username);
            }
            exception.TraceProperties = exceptionInfo;
            return exception;
        }
    }
}
