using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage INETComun.Publish module.
    /// </summary>
    public interface IPublishService
    {
        #region Properties

        /// <summary>
        /// Set the SiteId.
        /// </summary>
        string SiteId { get; set; }

        /// <summary>
        /// Userid to impersonate
        /// </summary>
        string Impersonate { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Add a new publish content.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <param name="mediaData">Array of bytes with image data.</param>
        /// <param name="notifiedUsers">List of Users to notify.</param>
        /// <returns>PublishContent.</returns>
        Task<ContentPublishResponse> AddPublishContentAsync(PublishContentRequest request, List<byte[]> mediaData, string mediaTypeHeaderValue, IEnumerable<GecoUser> notifiedUsers, ServiceConfiguration serviceConfiguration);

        /// <summary>
        /// Edit a public content.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <returns>PublishContent.</returns>
        Task<ContentPublishResponse> EditPublishContentAsync(EditContentRequest request);

        /// <summary>
        /// Remove a public content.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <returns>bool.</returns>
        Task<bool> RemoveContentAsync(RemoveContentRequest request);

        /// <summary>
        /// Get the site languages for specific services to mantaing the notificationTargetUsers logic.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <returns>PublishSite.</returns>
        Task<PublishSite> GetSiteLanguages(PublishSiteLanguagesRequest request);
        #endregion
    }
}
