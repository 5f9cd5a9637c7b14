/*
 * Turns the GraphQL errors of a response, typed or untyped, into ResponseGraphQLError objects.
 * Both ExtractErrors overloads loop over the errors and hand each one to ExtractError.
 * ExtractError reads a numeric code from the text before the first ')' and keeps the text after it
 * as the message. Otherwise it falls back to the whole message with the connection-error code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class GraphQLResponseExtensions
    {
        /// <summary>
        /// Extraemos los errores de la respuesta
        /// </summary>
        /// <param name="graphQLResponse"></param>
        /// <returns></returns>
        public static IList<ResponseGraphQLError> ExtractErrors(this IGraphQLResponse graphQLResponse)
        {
            var responseGraphQLErrorList = new List<ResponseGraphQLError>();

            // A null response, or a null or empty error list, gives an empty list, never null.
            if (graphQLResponse != null && graphQLResponse.Errors.IsNotNullOrEmpty())
            {
                foreach (var error in graphQLResponse.Errors)
                {
                    var responseGraphQLError = ExtractError(error);
                    responseGraphQLErrorList.Add(responseGraphQLError);
                }
            }

            return responseGraphQLErrorList;
        }

        /// <summary>
        /// Extraemos los errores de la respuesta
        /// </summary>
        /// <param name="graphQLResponse"></param>
        /// <returns></returns>
        public static IList<ResponseGraphQLError> ExtractErrors<T>(this IGraphQLResponse<T> graphQLResponse)
        {
            var responseGraphQLErrorList = new List<ResponseGraphQLError>();

            if (graphQLResponse != null && graphQLResponse.Errors.IsNotNullOrEmpty())
            {
                foreach (var error in graphQLResponse.Errors)
                {
                    var responseGraphQLError = ExtractError(error);
                    responseGraphQLErrorList.Add(responseGraphQLError);
                }
            }

            return responseGraphQLErrorList;
        }

        /// <summary>
        /// Extraemos los errores de la respuesta
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns> 
        private static ResponseGraphQLError ExtractError(GraphQLError error)
        {
            // Default result, built with false, kept whenever the message carries no number before
            // a ')'.
            var errorResponse = new ResponseGraphQLError(false)
            {
                Error = error.Message, 
                Code = CodeError.GECO_CONNECTION_ERROR.ToString()
            };

            // For "(404) Not found" the parts are "(404" and " Not found", so the code is "404"
            // and the message keeps its leading space. If more ')' follow, only the text up to the
            // second one is kept.
            var parts = error.Message.Split(')');

            if (parts.Count() > 1)
            {
                var code = Regex.Match(parts[0], @"(\d+)").Value;
                var msg = parts[1];

                // When the first part holds no digit, the regex match value is empty, so TryParse
                // fails and the default stays.
                if (int.TryParse(code, out _))
                {
                    errorResponse = new ResponseGraphQLError(true)
                    {
                        Error = msg, 
                        Code = code
                    };
                }
            }

            return errorResponse;
        }
    }
}
