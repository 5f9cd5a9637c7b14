using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Service.Model
{
    /// <summary>
    /// Reads the JSON body of an HTTP response, optionally from the node at ContentPath.
    /// </summary>
    public class HttpResponse
    {
        private readonly HttpResponseMessage response;

        public HttpResponse(HttpResponseMessage response)
        {
            this.response = response;
        }

        /// <summary>
        /// JSON path of the node to read, e.g. "errorDto"; empty reads the whole body.
        /// </summary>
        public string ContentPath { get; set; }

        /// <summary>
        /// The body (or its node at ContentPath) as T; an empty body or a missing node gives
        /// default(T).
        /// </summary>
        public T DeserializeContent<T>()
        {
            var content = response?.Content?.ReadAsStringAsync().Result;
            if (string.IsNullOrWhiteSpace(content))
            {
                return default(T);
            }

            var token = JToken.Parse(content);
            if (!string.IsNullOrEmpty(ContentPath))
            {
                token = token.SelectToken(ContentPath);
            }

            return token == null ? default(T) : token.ToObject<T>();
        }
    }
}
