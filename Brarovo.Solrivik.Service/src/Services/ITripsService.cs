using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public API to access the service which manage Trips module.
    /// </summary>
    public interface ITripsService
    {
        #region Methods

        /// <summary>
        /// Gets the trips.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns>A Task<ArticleContent></returns>
        Task<ArticleContent> GetTripsContentAsync(TripsRequest request, bool invalidateCache);
        #endregion
    }
}
