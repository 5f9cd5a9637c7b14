/*
 * Checks whether a URL answers a HEAD request with exactly 200 OK; a null response or any other
 * status, including other 2xx codes, gives false.
 */
using System.Net;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Services
{
    public class GenericService : BaseServiceDecorator, IGenericService
    {
        public async Task<bool> IsReacheableUrlAsync(string url)
        {
            var response = await HeadAsync(url);
            return response != null && response.StatusCode == HttpStatusCode.OK;
        }
    }
}
