using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service to Landing page
    /// </summary>
    public interface IInLandingService
    {
        /// <summary>
        /// Gets the list landing asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The filtered landings asynchronous.</returns>
        Task<InLandingPageData> GetListLandingAsync(InLandingFilter filter, bool invalidateCache = false);
    }
}
