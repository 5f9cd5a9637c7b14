/*
 * Single asynchronous operation that turns a BdayRequest into a BdayContentPage, with no
 * configuration argument.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IBdayService
    {
        Task<BdayContentPage> GetBdayContentAsync(BdayRequest request);
    }
}
