/*
 * Async contract for reading goal pages, idea pages and single ideas, each with an invalidateCache
 * flag defaulting to false, and for removing an idea with a bool result.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service
{
    public interface IBCIdeaService
    {
        Task<BCGoalPage> GetGoalsAsync(BCGoalsRequest request, bool invalidateCache = false);

        Task<BCIdeaPage> GetIdeasAsync(BCIdeasRequest request, bool invalidateCache = false);

        Task<BCIdea> GetIdeaAsync(BCIdeaRequest request, bool invalidateCache = false);

        Task<bool> RemoveIdeaAsync(BCRemoveContentRequest request);
    }
}
