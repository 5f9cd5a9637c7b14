using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public interface to access the service which manage QuizSqueez module.
    /// </summary>
    public interface IQuizSqueezService
    {
        #region Properties

        /// <summary>
        /// Set the SiteId.
        /// </summary>
        string SiteID { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Get a QuizSqueez content.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <param name="invalidateCache">Invalidate the cache.</param>
        /// <returns>QuizSqueezContent.</returns>
        Task<QuizSqueezContent> GetQuizSqueezAsync(QuizSqueezRequest request, bool invalidateCache = false);
        #endregion
    }
}
