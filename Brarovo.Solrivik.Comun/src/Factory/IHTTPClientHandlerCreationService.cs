/*
 * Contract for a platform service that builds an HttpClientHandler through GetInsecureHandler.
 */
using System.Net.Http;

namespace Brarovo.Solrivik.Comun.Factory
{
    public interface IHTTPClientHandlerCreationService
    {
        HttpClientHandler GetInsecureHandler();
    }
}
