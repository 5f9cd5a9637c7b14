/*
 * Base for public GraphQL services: URLs are built on the public GraphQL base address and then
 * passed to the base class's PrepareUrl. Every request carries the public site header, plus an
 * admin-scope flag for an enabled admin profile. CheckResponse treats a 401 as an authentication
 * error and otherwise inspects the GraphQL errors in the payload. The first coded error is thrown
 * as a GraphQLException, while uncoded errors are only reported to the tracker, and a payload that
 * cannot be read becomes a thrown connection error.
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
    public class BasePublicQLService : BaseServiceGraphQL
    {
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            var uri = new Uri(RouterUtils.GetPublicBaseUrlGraphQL());
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }

            // Parameters are not applied here; they are passed on, together with the full address,
            // to the base implementation.
            return base.PrepareUrl(uri.AbsoluteUri, parameters);
        }

        protected override System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>()
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.PublicValue }
            };

            Brarovo.Solrivik.Services.AdminProfile profile = Comun.Utils.Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;
            if (profile != null && profile.IsEnabled)
            {
                result.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return result;
        }

        protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
        {
            // The HTTP status is not otherwise checked: apart from 401, success or failure is
            // decided only by the errors found in the payload.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw CreateAuthenticationException(response, url, payload);
            }

            ResponseError error = null;
            try
            {
                var graphQLResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<GraphQLResponse>(payload);
                var errors = graphQLResponse?.ExtractErrors();

                // Only the first coded error is thrown. If none is coded, error stays null and the
                // method returns normally after tracking.
                error = errors.FirstOrDefault(e => e.IsCodedError);

                // Uncoded errors are reported even when a coded error is about to be thrown.
                TrackNonCodedErrors(payload, response, url, errors);
            }
            catch
            {
                error = new ResponseError()
                {
                    Error = TextResources.popup_description_error_backend_connection,
                    Code = CodeError.GECO_CONNECTION_ERROR.ToString()
                };
            }

            if (error != null)
            {
                throw CreateGraphQLException(response, error, url, payload);
            }
        }

        private AuthenticationException CreateAuthenticationException(HttpResponseMessage response, string url, string payload)
        {
            var error = new ResponseError()
            {
                Error = TextResources.popup_description_noAuthError,
                Code = CodeError.GECO_AUTH_ERROR.ToString()
            };

            var properties = new Dictionary<string, string>()
            {
                { "class", nameof(BasePublicQLService) },
                { "method", nameof(CheckResponse) },
                { "exception", nameof(AuthenticationException) },
                { "url", url },
                { "response", response.ToString() },
                { "payload", payload }
            };
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            return new AuthenticationException()
            {
                CodeError = CodeError.GECO_AUTH_ERROR,
                ResponseData = error,
                TraceProperties = properties
            };
        }

        private GraphQLException CreateGraphQLException(HttpResponseMessage response, ResponseError error, string url, string payload)
        {
            GraphQLException exception = new GraphQLException(error);

            var properties = new Dictionary<string, string>
            {
                { "class", nameof(BasePublicQLService) },
                { "method", nameof(CheckResponse) },
                { "exception", nameof(GraphQLException) },
                { "url", url },
                { "response", response.ToString() },
                { "payload", payload }
            };
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            exception.TraceProperties = properties;
            return exception;
        }

        private void TrackNonCodedErrors(string payload, HttpResponseMessage response, string url, IList<ResponseGraphQLError> errors)
        {
            // Each uncoded error becomes its own GraphQLException with the same trace properties
            // and is sent to the tracker without being thrown.
            foreach (var error in errors.Where(e => !e.IsCodedError))
            {
                var exception = CreateGraphQLException(response, error, url, payload);
                Tracker.TrackError(new ErrorTrace(exception, exception.ToProperties()));
            }
        }
    }
}
