/*
 * Base class for GraphQL services: it points every request at the GraphQL base URL and turns each
 * response into either a normal return or a thrown exception. CheckResponse handles a 401 first.
 * Otherwise it parses the payload as a GraphQLResponse, throws for the first coded error and only
 * logs the errors that have no code. Both exception factories attach the same trace properties and
 * add the username when one is set, so subclasses only have to supply their request headers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Service
{
    public abstract class BaseQLService : BaseServiceGraphQL
    {
        /// <summary>
        /// Each concrete service must supply its own headers; the subclasses shown use them to name
        /// the target site and, for some, an admin scope.
        /// </summary>
        protected abstract override IDictionary<string, string> GetServiceHeaders();

        /// <summary>
        /// The parameters argument is not used. The result is the GraphQL base URL with urlPattern
        /// appended only when it has non-whitespace text, so a null, empty or blank pattern gives
        /// the base URL unchanged.
        /// </summary>
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            var url = new System.Uri(RouterUtils.GetBaseUrlGraphQL());

            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                url = url.Append(urlPattern);
            }

            return url.AbsoluteUri;
        }

        protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
        {
            // A 401 ends the check at once, before the payload is read, so an authentication
            // failure is never reported as a GraphQL error.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw CreateAuthenticationException(response, url, payload);
            }
            else if (response != null &&
                     response.StatusCode == HttpStatusCode.OK &&
                     !Globals.HasPing)
            {
                // Globals.HasPing is set on the first OK response that gets past the 401 check;
                // nothing in this code resets it.
                Globals.HasPing = true;
            }


            ResponseError error = null;
            // Parsing, error extraction and tracking all sit inside the try. A payload that is not
            // valid JSON, or a failure in any of these steps, is therefore reported as a backend
            // connection error with code GECO_CONNECTION_ERROR.
            try
            {
                GraphQLResponse graphQLResponse = JsonConvert.DeserializeObject<GraphQLResponse>(payload);

                var allResponseError = graphQLResponse?.ExtractErrors();
                // Only a coded error causes a throw, and only the first one. For example, errors
                // [uncoded, coded A, coded B] log the uncoded one and throw for A, while B is
                // neither thrown nor logged.
                error = allResponseError?.FirstOrDefault(e => e.IsCodedError);

                TrackNonCodedErrors(payload, response, url, allResponseError);
            }
            catch
            {
                error = new ResponseError {
                    Error = TextResources.popup_description_error_backend_connection,
                    Code  = CodeError.GECO_CONNECTION_ERROR.ToString()
                };
            }

            // When no error was picked, the method returns normally and the caller goes on to use
            // the response.
            if (error != null)
            {
                throw CreateGraphQLException(response, error, url, payload);
            }
        }

        /// <summary>
        /// Builds, but does not throw, the exception for a 401. It carries a localized no-auth
        /// message with code GECO_AUTH_ERROR and trace properties that name CheckResponse as the
        /// source.
        /// </summary>
        public AuthenticationException CreateAuthenticationException(HttpResponseMessage response, string url, string payload)
        {
            var error = new ResponseError {
                Error = TextResources.popup_description_noAuthError,
                Code  = CodeError.GECO_AUTH_ERROR.ToString()
            };

            var properties = new Dictionary<string, string>
                {
                    { "class", "BaseQLService" },
                    { "method", "CheckResponse" },
                    { "exception", "AuthenticationException" },
                    { "url", url },
                    { "response", response.ToString() },
                    { "payload", payload }
                };

            // The username entry is added only when one is known, so calls made with no user leave
            // it out of the trace.
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            return new AuthenticationException {
                CodeError      = CodeError.GECO_AUTH_ERROR, ResponseData = error, TraceProperties = properties
            };
        }

        /// <summary>
        /// Wraps a given ResponseError. It is used both for the thrown coded error and for each
        /// logged uncoded one, so all of them carry the same trace keys.
        /// </summary>
        public GraphQLException CreateGraphQLException(HttpResponseMessage response, ResponseError error, string url, string payload)
        {
            var exception =  new GraphQLException(error) {
                TraceProperties = new Dictionary<string, string>{
                    { "class", "BaseQLService" },
                    { "method", "CheckResponse" },
                    { "exception", "GraphQLException" },
                    { "url", url },
                    { "response", response.ToString() },
                    { "payload", payload }
                }
            };

            if (CredentialsService.Username != null)
            {
                exception.TraceProperties.Add("username", CredentialsService.Username);
            }

            return exception;
        }

        /// <summary>
        /// Logs each uncoded error as its own ErrorTrace through the Tracker without throwing, so
        /// three uncoded errors give three separate entries.
        /// </summary>
        private void TrackNonCodedErrors(string payload, HttpResponseMessage response, string url, IList<ResponseGraphQLError> errors)
        {
            foreach (var e in errors.Where(e => !e.IsCodedError))
            {
                GraphQLException exception = CreateGraphQLException(response, e, url, payload);
                Tracker.TrackError(new ErrorTrace(exception, exception.ToProperties()));
            }
        }
    }
}
