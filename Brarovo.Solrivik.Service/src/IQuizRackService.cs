using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage QuizRack module.
    /// </summary>
    public interface IQuizRackService
    {
        #region Properties

        /// <summary>
        /// Set the SiteId.
        /// </summary>
        string SiteID { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Get a Quizrack content.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <returns>QuizRackContent.</returns>
        Task<QuizRackContent> GetQuizRackAsync(QuizRackRequest request, bool invalidateCache = false);

        #endregion
    }
}
