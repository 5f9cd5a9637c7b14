/*
 * Asynchronous contract yielding an AppStatus; the configuration argument may be omitted and then
 * defaults to null.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IAppStatusService
    {
        Task<AppStatus> GetAppStatusAsync(ServiceConfiguration serviceConfiguration = null);
    }
}
