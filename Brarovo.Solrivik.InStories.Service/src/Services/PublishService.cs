/*
 * Publishes, edits and deletes content items. The add methods turn each media byte array into a
 * MediaPart named after its slot in the request variables. They post these with the request under
 * the ISPublishUpload- name and set the caller's notified users on the returned feed. Adds and
 * edits hand their pending call to ToPublishResponseAsync, which turns a success or a
 * BackendException into a FeedPublishResponse. Deletion returns the bool from deleteContent as is.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Services
{
    public class PublishService : InStoriesBaseServiceQL, IPublishService
    {
        private readonly string CONTENT_NODE = "content";

        private readonly string DELETE_CONTENT_NODE = "deleteContent";

        private readonly string NAME_PUBLISH = "ISPublishUpload-";

        /// <summary>
        /// Part name prefix. Adding the media index and .id gives, for index 2,
        /// variables.content.version.contentFields.1.mediaInfo.2.id, which names media 2 under
        /// content field 1 of the variables.
        /// </summary>
        private readonly string NAME_VAR_MEDIAPART = "variables.content.version.contentFields.1.mediaInfo.";

        #region "Publish Methods"

        public async Task<FeedPublishResponse> AddPublishAsync(PublishRequest request, byte[] mediaData, string mediaTypeHeaderValue, IEnumerable<GecoUser> notifiedUsers, ServiceConfiguration serviceConfiguration)
        {
            // The file name is MediaFile_, then the Unix timestamp, then the extension
            // GetExtensionByMimeType gives for the MIME type. A single file takes media slot 0.
            string mediaDataContentDisposition = "MediaFile_" + GenericUtils.GetTimestampUnix() + MimeType.GetExtensionByMimeType(mediaTypeHeaderValue);

            IList<MediaPart> uploadMediaParts = new List<MediaPart>
            {
                new MediaPart(NAME_VAR_MEDIAPART + "0.id",mediaDataContentDisposition, mediaData, mediaTypeHeaderValue)
            };

            // The call is handed over without an await, so it is awaited inside
            // ToPublishResponseAsync's try. A BackendException from it becomes a failed response
            // instead of an exception here.
            FeedPublishResponse feedPublishResponse = await ToPublishResponseAsync(PostAsync<Feed>(request, CONTENT_NODE, uploadMediaParts, NAME_PUBLISH, serviceConfiguration));

            if (feedPublishResponse?.Feed != null)
            {
                // Replaces the feed's NotifiedUsers with the list the caller passed; a response
                // without a Feed is returned untouched.
                feedPublishResponse.Feed.NotifiedUsers = notifiedUsers;
            }

            return feedPublishResponse;
        }

        public async Task<FeedPublishResponse> AddPublishGalleryAsync(PublishGalleryRequest request, List<byte[]> mediaData, string mediaTypeHeaderValue, IEnumerable<GecoUser> notifiedUsers, ServiceConfiguration serviceConfiguration)
        {
            IList<MediaPart> uploadMediaParts = new List<MediaPart>();

            // All files share one MIME type and extension. The index in the part name and the file
            // name keeps parts distinct under the same timestamp, as in MediaFile_0_ and
            // MediaFile_1_.
            for (int i = 0; i < mediaData.Count; i++)
            {
                string mediaDataContentDisposition = "MediaFile_" + i + "_" + GenericUtils.GetTimestampUnix() + MimeType.GetExtensionByMimeType(mediaTypeHeaderValue);
                uploadMediaParts.Add(new MediaPart(NAME_VAR_MEDIAPART + i + ".id", mediaDataContentDisposition, mediaData[i], mediaTypeHeaderValue));
            }

            FeedPublishResponse feedPublishResponse = await ToPublishResponseAsync(PostAsync<Feed>(request, CONTENT_NODE, uploadMediaParts, NAME_PUBLISH, serviceConfiguration));

            if (feedPublishResponse?.Feed != null)
            {
                feedPublishResponse.Feed.NotifiedUsers = notifiedUsers;
            }

            return feedPublishResponse;
        }

        public async Task<FeedPublishResponse> EditPublishAsync(EditPublishRequest request)
        {
            return await ToPublishResponseAsync(PostGraphQLAsync<Feed>(request, CONTENT_NODE, new ServiceConfiguration() { AvoidBackendExceptionHandling = true }));
        }

        public async Task<FeedPublishResponse> EditPublishGalleryAsync(EditPublishGalleryRequest request)
        {
            return await ToPublishResponseAsync(PostGraphQLAsync<Feed>(request, CONTENT_NODE, new ServiceConfiguration() { AvoidBackendExceptionHandling = true }));
        }

        public Task<bool> RemovePublishAsync(RemovePublishRequest request)
        {
            // Uses the base defaults, and a failure is not turned into a FeedPublishResponse.
            return PostAsync<bool>(request, DELETE_CONTENT_NODE);
        }

        /// <summary>
        /// A server error left to the caller (AvoidBackendExceptionHandling) becomes a failed
        /// result that tells whether the text held forbidden words.
        /// </summary>
        private async Task<FeedPublishResponse> ToPublishResponseAsync(Task<IGraphQLResponse<Feed>> call)
        {
            try
            {
                // Exceptions other than BackendException pass through to the caller unchanged.
                return new FeedPublishResponse(await call);
            }
            catch (BackendException backendException)
            {
                return new FeedPublishResponse(backendException);
            }
        }

        #endregion "Publish Methods"
    }
}
