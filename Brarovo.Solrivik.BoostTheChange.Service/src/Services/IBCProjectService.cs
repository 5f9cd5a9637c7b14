/*
 * Async contract for one project as a BCBaseElement and for project pages, listed plainly or by
 * category; each read takes an invalidateCache flag defaulting to false.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCProjectService
    {
        Task<BCBaseElement> GetProject(BCProjectRequest request, bool invalidateCache = false);

        Task<BCProjectPage> GetProjects(BCProjectsRequest request, bool invalidateCache = false);

        Task<BCProjectPage> GetProjectsByCategory(BCProjectsByCategoryRequest request, bool invalidateCache = false);
    }
}
