using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage Summary module.
    /// </summary>
    public interface ISummaryService
    {
        #region Methods

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <param name="siteId">SiteId</param>
        /// <param name="request">Service request.</param>
        /// <returns>A Task<SummaryContent></returns>
        Task<SummaryContent> GetSummaryAsync(string siteId, SummaryRequest request);

        /// <summary>
        /// Return all headers needed for the service in the current instance.
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetHeaders();

        #endregion
    }
}
