/*
 * Contract returning an HttpClient for a timeout in milliseconds, default 20000, plus Clear.
 */
using System.Net.Http;

namespace Brarovo.Solrivik.Comun.Factory
{
	public interface IHttpClientFactory
	{
        HttpClient Default(double timeoutMilliseconds = 20000, bool fixAndroidAuthenticationRedirects = false);
        void Clear();
	}
}
