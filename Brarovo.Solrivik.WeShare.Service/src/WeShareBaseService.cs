/*
 * Adapts the shared BaseServiceDecorator to the WeShare backend by overriding three hooks: how
 * request URLs are built from the Tablon base address, how HTTP responses are turned into
 * exceptions or accepted, and which extra headers go with requests. Failures are reported to
 * Tracker with a common set of trace properties and then thrown. A 401 is handled apart from them,
 * through an AuthenticationException built by a helper method.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class WeShareBaseService : BaseServiceDecorator
    {
        /// <summary>
        /// Joins the Tablon base address with urlPattern. When parameters is non-empty it appends a
        /// query string in which values are escaped but keys are not. Example: pattern
        /// "/api/userLegalAdvice" with {onlyNotAccepted: "True"} gives the appended address
        /// followed by ?onlyNotAccepted=True, and a value "a b" would become a%20b.
        /// </summary>
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            var urlBase = RouterUtils.GetBaseUrlTablon();

            var query = (parameters != null && parameters.Count > 0);
            // new Uri throws UriFormatException if the configured base is not a valid absolute
            // address.
            var uri = new Uri(urlBase);
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }
            var targetAddress = uri.AbsoluteUri;
            if (query)
                return targetAddress + "?" + string.Join("&", parameters.Select(x => $"{x.Key}={Uri.EscapeDataString(x.Value)}"));
            else
                return targetAddress;
        }

        /// <summary>
        /// The order of checks matters. A 401 is tested first and throws before any error tracking,
        /// every status other than 200 counts as an error, and the response token is stored only
        /// when none of these threw.
        /// </summary>
        protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw CreateAuthenticationException(response, url, payload); ;
            }

            ResponseWeShareError responseWeShareError = null;

            // Status codes such as 201 or 204 also take this branch, because only OK counts as
            // success.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                try
                {
                    // The error body is parsed as ResponseWeShareError. A parse failure goes to
                    // the catch, while a null result, for example from a body of "null", falls
                    // through to the generic exception below.
                    responseWeShareError = JsonConvert.DeserializeObject<ResponseWeShareError>(payload);
                }
                catch (Exception)
                {
                    // An unparsable body yields a WeShareException with no error data, which is
                    // tracked with the request details and thrown from inside the catch.
                    var exceptionPayload = new WeShareException();

                    var properties = new Dictionary<string, string>();
                    if (!properties.ContainsKey("class")) properties.Add("class", "WeShareBaseService");
                    if (!properties.ContainsKey("method")) properties.Add("method", "InternalExecuteOperationAsync");
                    if (!properties.ContainsKey("exception")) properties.Add("exception", "WeShareException");
                    if (!properties.ContainsKey("message")) properties.Add("message", exceptionPayload.Message);
                    if (!properties.ContainsKey("url")) properties.Add("url", url);
                    if (!properties.ContainsKey("response")) properties.Add("response", response.ToString());
                    if (!properties.ContainsKey("payload")) properties.Add("payload", payload);
                    if (CredentialsService.Username != null)
                         if (!properties.ContainsKey("username")) properties.Add("username", CredentialsService.Username);

                    Tracker.TrackError(new ErrorTrace(exceptionPayload, properties));
                    throw exceptionPayload;
                }


                if (responseWeShareError != null)
                {
                    // A parsed error body is wrapped in the thrown exception, so its details reach
                    // both the caller and the tracker.
                    var exceptionResponse = new WeShareException(responseWeShareError);

                    var properties = new Dictionary<string, string>();
                    if (!properties.ContainsKey("class")) properties.Add("class", "WeShareBaseService");
                    if (!properties.ContainsKey("method")) properties.Add("method", "InternalExecuteOperationAsync");
                    if (!properties.ContainsKey("exception")) properties.Add("exception", "WeShareException");
                    if (!properties.ContainsKey("message")) properties.Add("message", exceptionResponse.Message);
                    if (!properties.ContainsKey("url")) properties.Add("url", url);
                    if (!properties.ContainsKey("response")) properties.Add("response", response.ToString());
                    if (!properties.ContainsKey("payload")) properties.Add("payload", payload);
                    if (CredentialsService.Username != null)
                         if (!properties.ContainsKey("username")) properties.Add("username", CredentialsService.Username);

                    Tracker.TrackError(new ErrorTrace(exceptionResponse, properties));

                    throw exceptionResponse;
                }

                // Reached when the body parsed to null: a plain WeShareException is tracked and
                // thrown.
                var exception = new WeShareException();

                var propertiesException = new Dictionary<string, string>();
                if (!propertiesException.ContainsKey("class")) propertiesException.Add("class", "WeShareBaseService");
                if (!propertiesException.ContainsKey("method")) propertiesException.Add("method", "InternalExecuteOperationAsync");
                if (!propertiesException.ContainsKey("exception")) propertiesException.Add("exception", "WeShareException");
                if (!propertiesException.ContainsKey("message")) propertiesException.Add("message", exception.Message);
                if (!propertiesException.ContainsKey("url")) propertiesException.Add("url", url);
                if (!propertiesException.ContainsKey("response")) propertiesException.Add("response", response.ToString());
                if (!propertiesException.ContainsKey("payload")) propertiesException.Add("payload", payload);
                if (CredentialsService.Username != null)
                     if (!propertiesException.ContainsKey("username")) propertiesException.Add("username", CredentialsService.Username);

                Tracker.TrackError(new ErrorTrace(exception, propertiesException));

                throw exception;
            }

            // Runs only for 200 responses, so a token from a failed response is never stored.
            RouterUtils.InsertTokenTablon(response);
        }

        /// <summary>
        /// Builds the exception for a 401 but does not track or throw it. It pairs the localized
        /// no-session message with the WESHARE_NO_OAUTH_SESSION_ERROR code and attaches trace
        /// properties that name CheckResponse as the method. CheckResponse throws the result.
        /// </summary>
        AuthenticationException CreateAuthenticationException(HttpResponseMessage response, string url, string payload)
        {
            var error = new ResponseError()
            {
                Error = Comun.Localization.TextResources.popup_description_noAuthError,
                Code = CodeError.WESHARE_NO_OAUTH_SESSION_ERROR.ToString()
            };

            var parameters = new Dictionary<string, string> {
            { "class", "WeShareBaseService" },
            { "method", "CheckResponse" },
            { "exception", "AuthenticationException" },
            { "url", url },
            { "response", response?.ToString() },
            { "payload", payload } };
            if (CredentialsService.Username != null)
                parameters.Add("username", CredentialsService.Username);

            return new AuthenticationException()
            {
                CodeError = CodeError.WESHARE_NO_OAUTH_SESSION_ERROR,
                ResponseData = error,
                TraceProperties = parameters,
            };
        }


        /// <summary>
        /// Supplies a single header, named by SiteHeadersGlobals.WeShareHeader with the value
        /// "true", as this service's header set.
        /// </summary>
        protected override System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.WeShareHeader, "true" }
            };
        }
    }
}
