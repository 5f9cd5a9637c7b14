using System.Net.Http;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// Try to set a header value on a given request, or ignore the operation if the header already exists.
        /// </summary>
        public static void AddHeader(this HttpRequestMessage request, string name, string value)
        {
            // An existing header keeps its value. Later calls with the same name do nothing, so
            // the first value set wins.
            if (!request.Headers.Contains(name))
            {
                request.Headers.Add(name, value);
            }
        }
    }
}
