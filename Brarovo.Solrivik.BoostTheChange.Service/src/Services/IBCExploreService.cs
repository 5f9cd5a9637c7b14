/*
 * Async contract that returns content counts for the structure and category described by the
 * request.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCExploreService
    {
        Task<BCCountContent> GetStructureCategoryCount(BCStructureCategoryCountRequest request);
    }
}
