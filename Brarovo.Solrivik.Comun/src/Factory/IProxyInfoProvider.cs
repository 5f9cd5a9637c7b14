/*
 * Provides the proxy settings as a System.Net WebProxy.
 */
using System.Net;

namespace Brarovo.Solrivik.Comun.Factory
{
    public interface IProxyInfoProvider
    {
        WebProxy GetProxySettings();
    }
}
