/*
 * Asynchronous contract for creating, editing and removing publications, in single-media and
 * gallery forms.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Request;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IPublishService
    {
        /// <summary>
        /// Creation takes the raw media bytes, a media type header value as a string, the users to
        /// notify and a ServiceConfiguration alongside the request.
        /// </summary>
        Task<FeedPublishResponse> AddPublishAsync(PublishRequest request, byte[] mediaData, string mediaTypeHeaderValue, IEnumerable<GecoUser> notifiedUsers, ServiceConfiguration serviceConfiguration);

        /// <summary>
        /// The gallery variant takes one byte array per item in a List, sharing a single media type
        /// header value.
        /// </summary>
        Task<FeedPublishResponse> AddPublishGalleryAsync(PublishGalleryRequest request, List<byte[]> mediaData, string mediaTypeHeaderValue, IEnumerable<GecoUser> notifiedUsers, ServiceConfiguration serviceConfiguration);

        /// <summary>
        /// Edits take only their request, with no media bytes or notified users.
        /// </summary>
        Task<FeedPublishResponse> EditPublishAsync(EditPublishRequest request);

        Task<FeedPublishResponse> EditPublishGalleryAsync(EditPublishGalleryRequest request);

        Task<bool> RemovePublishAsync(RemovePublishRequest request);
    }
}
