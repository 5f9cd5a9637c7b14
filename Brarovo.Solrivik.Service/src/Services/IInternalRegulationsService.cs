using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public API to access the service which manage InternalRegulation module.
    /// </summary>
    public interface IInternalRegulationsService
    {
        #region Methods

        /// <summary>
        /// Get the InternalRegulations.
        /// </summary>
        /// <param name="request">InternalRegulationRequest.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<InternalRegulationsContentPage> </returns>
        Task<InternalRegulationsContentPage> GetInternalRegulationsAsync(InternalRegulationsRequest request, bool invalidateCache);

        /// <summary>
        /// Get Internal Regulation for search in all Content
        /// </summary>
        /// <param name="request">InternalRegulationsSearchRequest.</param>
        /// <param name="invalidateCache">Invalidate the cache of related screen.</param>
        /// <returns> A Task<InternalRegulationsContentPage> </returns>
        Task<InternalRegulationsContentPage> SearchContent(InternalRegulationsSearchRequest request,
            bool invalidateCache);

        #endregion
    }
}
