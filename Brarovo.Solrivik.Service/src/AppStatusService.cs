/*
 * Fetches the application status with a GET to the status URL from RouterUtils, passing any caller
 * configuration straight through.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class AppStatusService : BaseServiceDecorator, IAppStatusService
    {
        public Task<AppStatus> GetAppStatusAsync(ServiceConfiguration serviceConfiguration = null)
            => GetUrlAsync<AppStatus>(RouterUtils.GetAppStatusUrl(), serviceConfiguration);
    }
}
