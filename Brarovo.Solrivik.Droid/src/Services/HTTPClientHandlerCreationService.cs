/*
 * Gives the shared handler factory an Android HTTP handler that accepts any server certificate and
 * hostname.
 */
using Brarovo.Solrivik.Comun.Factory;
using System.Net.Http;

namespace Brarovo.Solrivik.Droid.Services
{
    public class HTTPClientHandlerCreationService : IHTTPClientHandlerCreationService
    {
        public HttpClientHandler GetInsecureHandler()
        {
            return new IgnoreSSLClientHandler();
        }
    }
}
