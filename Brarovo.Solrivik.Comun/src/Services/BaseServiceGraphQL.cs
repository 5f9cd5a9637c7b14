using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// GraphQL requests go through the decorator, so they get the same indicator, retry and token
    /// refresh handling as the REST calls.
    /// </summary>
    public abstract class BaseServiceGraphQL : BaseServiceDecorator
    {
        /// <summary>
        /// Replaces the base converter so that request objects are serialised in GraphQL form.
        /// </summary>
        protected override Newtonsoft.Json.JsonConverter JsonConverter { get; set; } = new GraphQLRequestJsonConverter();

        /// <summary>
        /// Gets an asynchronous result from a graph URL.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">The url no contains the payload in the url</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <param name="request">Payload of the request.</param>
        /// <typeparam name="TResult">The bool parameter, this enable the converter to read Booleans correctly</typeparam>
        protected Task<TResult> GetAsync<TResult>(
            string urlPattern,
            IGraphQLRequest request,
            ServiceConfiguration serviceConfiguration = null)
        {
            // The query string is appended with the query, operation name and variables JSON
            // escaped as URL data.
            string urlPathQuery = urlPattern + '?' + GetQuery(request);
            return base.GetAsync<TResult>(urlPathQuery, serviceConfiguration);
        }

        protected Task<TResult> GetAsync<TResult>(
            IGraphQLRequest request,
            ServiceConfiguration serviceConfiguration = null)
        {
            // An empty pattern means the request goes to the base address that the service
            // resolves.
            return GetAsync<TResult>(string.Empty, request, serviceConfiguration);
        }

        protected async Task<TResult> GetAsync<TResult>(
            IGraphQLRequest request,
            string nodeName,
            ServiceConfiguration serviceConfiguration = null)
        {
            try
            {
                // When nodeName is empty the whole data field is converted; if that response is
                // null, execution falls through and the request is sent a second time.
                if (string.IsNullOrEmpty(nodeName))
                {
                    var serviceResponse = await GetAsync<GraphQLResponse>(request, serviceConfiguration);
                    if (serviceResponse != null)
                    {
                        return serviceResponse.GetDataField<TResult>();
                    }
                }

                var fieldResponse = await GetAsync<GraphQLResponse>(request, serviceConfiguration);
                return fieldResponse != null ? fieldResponse.GetDataFieldAs<TResult>(nodeName) : default(TResult);
            }
            catch (Exception)
            {
                // Any failure, including a conversion error, gives default(TResult), so callers
                // cannot tell a failure apart from an empty result.
                return default(TResult);
            }
        }

        protected async Task<IGraphQLResponse<T>> GetGraphQLAsync<T>(
            IGraphQLRequest request,
            string fieldName,
            ServiceConfiguration serviceConfiguration = null)
        {
            // Built even when the response is null; GraphQLResponse<T> receives the null and must
            // handle it.
            var serviceResponse = await GetAsync<JObject>(string.Empty, request, serviceConfiguration);
            return new GraphQLResponse<T>(serviceResponse, fieldName);
        }

        /// <summary>
        /// Gets an asynchronous result from a graph URL.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">The url no contains the payload in the url</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <param name="request">Payload of the request.</param>
        /// <typeparam name="TResult">The bool parameter, this enable the converter to read Booleans correctly</typeparam>
        protected Task<TResult> PostAsync<TResult>(
            string urlPattern,
            IGraphQLRequest request,
            ServiceConfiguration serviceConfiguration = null)
        {

            // A GraphQL POST sends the request object as the JSON body, serialised through the
            // converter above.
            return PostJsonAsync<TResult>(urlPattern, request, serviceConfiguration: serviceConfiguration);
        }

        protected Task<TResult> PostAsync<TResult>(
            IGraphQLRequest request,
            ServiceConfiguration serviceConfiguration = null)
        {
            return PostJsonAsync<TResult>(string.Empty, request, serviceConfiguration: serviceConfiguration);
        }

        protected async Task<TResult> PostAsync<TResult>(
            IGraphQLRequest request,
            string fieldName,
            ServiceConfiguration serviceConfiguration = null)
        {
            var serviceResponse = await PostAsync<GraphQLResponse>(request, serviceConfiguration);
            if (serviceResponse != null)
            {
                if (string.IsNullOrEmpty(fieldName))
                {
                    return serviceResponse.GetDataField<TResult>();
                }
                else
                {
                    return serviceResponse.GetDataFieldAs<TResult>(fieldName);
                }
            }
            return default(TResult);
        }


        protected async Task<IGraphQLResponse<T>> PostGraphQLAsync<T>(
            IGraphQLRequest request,
            string fieldName,
            ServiceConfiguration serviceConfiguration = null)
        {
            var serviceResponse = await PostJsonAsync<JObject>(string.Empty, request, serviceConfiguration: serviceConfiguration);
            return new GraphQLResponse<T>(serviceResponse, fieldName);
        }

        protected async Task<IGraphQLResponse<T>> PostAsync<T>(
            IGraphQLRequest request,
            string fieldName,
            IEnumerable<MediaPart> mediaParts, string namePublish,
            ServiceConfiguration serviceConfiguration = null)
        {
            var serviceResponse = await PostJsonWithMediaPartAsync<JObject>(string.Empty, request, mediaParts, namePublish, serviceConfiguration: serviceConfiguration);
            return new GraphQLResponse<T>(serviceResponse, fieldName);
        }

        private string GetQuery(IGraphQLRequest request)
        {
            // Example: Query "{a}", OperationName "Op" and no variables give
            // "query=%7Ba%7D&operationName=Op".
            var builder = new StringBuilder("query=" + Uri.EscapeDataString(request.Query ?? string.Empty));
            if (!string.IsNullOrWhiteSpace(request.OperationName))
            {
                builder.Append("&operationName=" + Uri.EscapeDataString(request.OperationName));
            }
            if (request.Variables != null)
            {
                builder.Append("&variables=" + Uri.EscapeDataString(JsonConvert.SerializeObject(request.Variables)));
            }
            return builder.ToString();
        }
    }
}
