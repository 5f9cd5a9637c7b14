/*
 * Downloads the heart animation whose URL sits in the ZDT configuration, fetching it through the
 * cache, and yields null on any failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service
{
    public class LottieService : BaseServiceDecorator
    {
        public async Task<string> GetHeartAnimation()
        {
            try
            {
                // A ZDT that is not this dictionary type, a missing key or a null value all throw
                // here and end in the catch, as does an empty path on the next line.
                string path = ((Dictionary<string, object>) ConfigurationFacade.Configuration.ZDT)["animationHearts2"].ToString();
                if (string.IsNullOrEmpty(path)) throw new Exception("animation url not found");
                path = path.GetGraphQLUrlImage(RouterUtils.ErrorImageEnum.OIMDefaultError);
                return await GetAsync<string>(path, null, new ServiceConfiguration
                {
                    AvoidBackendExceptionHandling = true,
                    AvoidExceptionHandling = true,
                    AvoidPopupException = true,
                    UseCache = true
                });
            }
            catch (Exception)
            {
                return await Task.FromResult((string) null);
            }
        }
    }
}
