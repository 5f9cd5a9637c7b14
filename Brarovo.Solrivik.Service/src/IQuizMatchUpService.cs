using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage QuizMatchUp module.
    /// </summary>
    public interface IQuizMatchUpService
    {
        #region Properties

        /// <summary>
        /// Set the SiteId.
        /// </summary>
        string SiteID { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Get a QuizMatchup content.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <returns>QuizMatchUpContent.</returns>
        Task<QuizMatchUpContent> GetQuizMatchUp(QuizMatchUpRequest request);
        #endregion
    }
}
