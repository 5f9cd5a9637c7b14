using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    /// <summary>
    /// Publish service interface.
    /// </summary>
    public interface IPublishService
    {
        /// <summary>
        /// Gets or sets the site identifier.
        /// </summary>
        /// <value>The site identifier.</value>
        string SiteId { get; set; }
        /// <summary>
        /// Gets or sets the impersonate.
        /// </summary>
        /// <value>The impersonate.</value>
        string Impersonate { get; set; }
        /// <summary>
        /// Creates an observation together with one media payload; mediaTypeHeaderValue describes
        /// the bytes in mediaData, so the two must be set to match.
        /// </summary>
        Task<ContentPublishResponse> AddCreateObservationAsync(CreateObservationRequest request, byte[] mediaData, string mediaTypeHeaderValue, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// Adds the edit observations.
        /// </summary>
        /// <returns>The edit observations.</returns>
        /// <param name="request">Request.</param>
        Task<ContentPublishResponse> AddEditObservationAsync(EditObservationRequest request, byte[] mediaData, string mediaTypeHeaderValue, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// Adds the idea.
        /// </summary>
        /// <returns>The idea.</returns>
        /// <param name="request">Request.</param>
        Task<ContentPublishResponse> AddCreateIdeaAsync(BCCreateIdeaRequest request, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// Adds the edit idea.
        /// </summary>
        /// <returns>The edit idea.</returns>
        /// <param name="request">Request.</param>
        Task<ContentPublishResponse> AddEditIdeaAsync(BCEditIdeaRequest request, ServiceConfiguration serviceConfiguration);
        /// <summary>
        /// Publishs the tag.
        /// </summary>
        /// <returns>The tag.</returns>
        /// <param name="request">Request.</param>
        Task<Tags> PublishTagAsync(TagContentRequest request,ServiceConfiguration serviceConfiguration);
    }
}
