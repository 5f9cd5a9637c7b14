using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service to manage facility
    /// </summary>
    public interface IFacilityService
    {
        /// <summary>
        /// Gets the detail facility asynchronous
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The facility detail asynchronous.</returns>
        Task<Facility> GetFacilityDetailAsync(FacilityDetailFilter filter, bool invalidateCache = false);
    }
}
