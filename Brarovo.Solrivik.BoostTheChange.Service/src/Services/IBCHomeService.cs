/*
 * Async contract that returns structure counts, as BCStructureCountContent, for the given request.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCHomeService
    {
        Task<BCStructureCountContent> GetStructureCounts(BCStructureCountRequest request);
    }
}
