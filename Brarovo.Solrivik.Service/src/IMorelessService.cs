using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service to Moreless page
    /// </summary>
    public interface IMorelessService
    {
        /// <summary>
        /// Gets the offers list asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The filtered offers asynchronous.</returns>
        Task<IList<MorelessOfferSlr>> GetOffersListAsync(MorelessFilter filter, bool invalidateCache = false);
    }
}
