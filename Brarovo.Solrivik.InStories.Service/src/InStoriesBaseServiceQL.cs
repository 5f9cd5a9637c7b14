/*
 * Base class for the InStories GraphQL services, overriding URL building, header lookup and
 * response checking. CheckResponse throws AuthenticationException on HTTP 401. Otherwise it parses
 * the payload as a GraphQLResponse, throws GraphQLException for the first coded error, and sends
 * non-coded errors only to Tracker. Any failure while parsing or tracking becomes a connection
 * error. Both exception builders attach the same trace properties, adding the username when one is
 * set.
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
using Brarovo.Solrivik.InStories.Service.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.InStories.Service
{
    public class InStoriesBaseServiceQL : BaseServiceGraphQL
    {
        protected override string PrepareUrl(
            string urlPattern,
            Dictionary<string, string> parameters = null)
        {
            // Starts from the GraphQL base URL on every call. An empty or whitespace urlPattern
            // yields the base URL unchanged.
            Uri uri = new Uri(RouterUtils.GetBaseUrlGraphQL());
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }

            return uri.AbsoluteUri;
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Subclasses that override this replace the stored headers entirely with their own
            // dictionary.
            return Facades.Get<IHeadersStore>().GetHeaders().ToDictionary();
        }

        protected override void CheckResponse(
            string payload,
            HttpResponseMessage response,
            string url = null)
        {
            // The 401 check comes before the payload is read, so authentication failures never
            // reach GraphQL error parsing.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw CreateAuthenticationException(response, url, payload);
            }

            ResponseError error = null;
            try
            {
                GraphQLResponse graphResponse = JsonConvert.DeserializeObject<GraphQLResponse>(payload);
                IList<ResponseGraphQLError> errors = graphResponse?.ExtractErrors();
                // Only the first coded error is thrown. For errors [non-coded A, coded B, coded
                // C], A is tracked, B is thrown and C is neither tracked nor thrown.
                error = errors?.FirstOrDefault(e => e.IsCodedError);
                // Tracking runs inside the try block, so an exception from it also lands in the
                // catch below.
                TrackNonCodedErrors(payload, response, url, errors);
            }
            catch
            {
                // Any exception in the try block discards the parsed result and reports a backend
                // connection error instead.
                error = new ResponseError
                {
                    Error = TextResources.popup_description_error_backend_connection,
                    Code = CodeError.GECO_CONNECTION_ERROR.ToString()
                };
            }

            // When no coded error was found, the method returns normally and the response is
            // accepted.
            if (error != null)
            {
                throw CreateGraphQLException(response, error, url, payload);
            }
        }

        private AuthenticationException CreateAuthenticationException(
            HttpResponseMessage response,
            string url,
            string payload)
        {
            ResponseError error = new ResponseError
            {
                Error = TextResources.popup_description_noAuthError,
                Code = CodeError.GECO_AUTH_ERROR.ToString()
            };

            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                ["class"] = nameof(InStoriesBaseServiceQL),
                ["method"] = "CheckResponse",
                ["exception"] = nameof(AuthenticationException),
                ["url"] = url,
                ["response"] = response.ToString(),
                ["payload"] = payload
            };

            // The username is added only when it is not null, so trace properties can lack that
            // key.
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            // Carries GECO_AUTH_ERROR both as CodeError and in ResponseData, with the trace
            // properties attached.
            return new AuthenticationException
            {
                CodeError = CodeError.GECO_AUTH_ERROR,
                ResponseData = error,
                TraceProperties = properties
            };
        }

        private GraphQLException CreateGraphQLException(
            HttpResponseMessage response,
            ResponseError error,
            string url,
            string payload)
        {
            GraphQLException exception = new GraphQLException(error);

            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                ["class"] = nameof(InStoriesBaseServiceQL),
                ["method"] = "CheckResponse",
                ["exception"] = nameof(GraphQLException),
                ["url"] = url,
                ["response"] = response.ToString(),
                ["payload"] = payload
            };

            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            // The same property set is used for thrown exceptions and for errors that are only
            // tracked.
            exception.TraceProperties = properties;

            return exception;
        }

        private void TrackNonCodedErrors(
            string payload,
            HttpResponseMessage response,
            string url,
            IList<ResponseGraphQLError> errors)
        {
            // Coded errors are skipped here because CheckResponse throws the first of them.
            foreach (ResponseGraphQLError error in errors.Where(e => !e.IsCodedError))
            {
                // Each non-coded error is wrapped in a GraphQLException only to build trace
                // properties; it is logged and not thrown.
                GraphQLException exception = CreateGraphQLException(response, error, url, payload);
                Tracker.TrackError(new ErrorTrace(exception, exception.ToProperties()));
            }
        }
    }
}
