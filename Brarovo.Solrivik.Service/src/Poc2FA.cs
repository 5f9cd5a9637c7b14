/*
 * Posts a message id and a JWT as an anonymous JSON body to a URL chosen by the caller, using the
 * OpenAM base service. The reply is returned as the raw HTTP response.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service
{
    public class Poc2FA : BaseOpenAMService, IPoc2FA
    {
        /// <summary>
        /// Metodo para obtener el Service Token
        /// </summary>
        /// <returns>Respuesta HTTP</returns>
        public Task<HttpResponseMessage> TwoFactorPocAsync(string url, string messageid, string jwtValue)
        {
            // Only backend exception handling is switched off for this post.
            return PostJsonAsync<HttpResponseMessage>(url, new { messageid = messageid, jwt = jwtValue }, null, new ServiceConfiguration { AvoidBackendExceptionHandling = true });
        }
    }
}
