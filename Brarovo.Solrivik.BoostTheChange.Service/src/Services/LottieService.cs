/*
 * Downloads animation content as a string from a rewritten URL and returns null instead of
 * throwing when anything fails.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class LottieService : Brarovo.Solrivik.Comun.Services.BaseServiceDecorator
    {
        public async Task<string> GetAnimation(string url)
        {
            try
            {
                // An empty or null url throws here only to reach the catch below, which turns the
                // exception into a null result.
                if (string.IsNullOrEmpty(url))
                    throw new System.Exception("animation url not found");

                url = RouterUtils.GetGraphQLUrlImage(url, RouterUtils.ErrorImageEnum.Animation);

                // UseCache is on, and the Avoid flags leave error handling to the catch below.
                return await this.GetAsync<string>(url, null, new ServiceConfiguration()
                {
                    AvoidBackendExceptionHandling = true,
                    AvoidExceptionHandling = true,
                    AvoidPopupException = true,
                    UseCache = true
                });
            }

            catch (System.Exception)
            {
                return await Task.FromResult<string>(null);

            }
        }
    }
}
