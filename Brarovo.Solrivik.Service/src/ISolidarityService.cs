using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Service for solidarity 
    /// </summary>
    public interface ISolidarityService
    {
        /// <summary>
        /// Gets the initial text asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>the solidarity header asynchronous</returns>
        Task<SolidarityHead> GetInitialTextAsync(SolidarityInitialFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Gets the banner asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The filtered banner asynchronous</returns>
        Task<IList<SolidarityBanner>> GetBannerAsync(SolidarityBannerFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Gets the list solidarity asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The filtered solidarities asynchronous</returns>
        Task<IList<Solidarity>> GetListSolidarityAsync(SolidarityFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Gets the likes solidarity asynchronous.
        /// </summary>
        /// <param name="articleId">The article identifier.</param>
        /// <returns>Number of likes </returns>
        Task<Like> GetLikesSolidarityAsync(int articleId);

        /// <summary>
        /// Sends the like solidarity asynchronous.
        /// </summary>
        /// <param name="articleId">The article identifier.</param>
        /// <param name="isLike">if set to <c>true</c> [is like].</param>
        /// <returns>The result like asynchronous</returns>
        Task<object> SendLikeSolidarityAsync(int articleId, bool isLike);
    }
}
