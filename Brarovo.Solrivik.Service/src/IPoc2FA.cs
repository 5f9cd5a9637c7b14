/*
 * Posts a two-factor call to a URL with a message id and a JWT, returning the raw response.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IPoc2FA
    {
        Task<HttpResponseMessage> TwoFactorPocAsync(string url, string messageid, string jwt);
    }
}
