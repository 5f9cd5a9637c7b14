/*
 * Creates, edits and removes published content, and reads site languages, through the QL base
 * service. Creating content also uploads media: each byte array becomes a media part bound to a
 * GraphQL variable path. Every request carries a site header taken from SiteId at the time the
 * headers are built. An impersonation header is added when Impersonate is set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service
{
    public class PublishService : BaseQLService, IPublishService
    {
        private readonly string CONTENT_NODE = "content";
        private readonly string SITE_NODE = "site";
        private readonly string DELETE_CONTENT_NODE = "deleteContent";
        private readonly string NAME_PUBLISH = "ISPublishUpload-";
        /// <summary>
        /// Prefix of the variable path each media part fills; the index and ".id" are appended per
        /// file.
        /// </summary>
        private readonly string NAME_VAR_MEDIAPART = "variables.content.version.contentFields.1.mediaInfo.";
        public string SiteId { get; set; }
        public string Impersonate { get; set; }

        public async Task<ContentPublishResponse> AddPublishContentAsync(PublishContentRequest request,
            List<byte[]> mediaData, string mediaTypeHeaderValue,
            IEnumerable<GecoUser> notifiedUsers, ServiceConfiguration serviceConfiguration)
        {
            IList<MediaPart> mediaParts = new List<MediaPart>();
            // For three files the parts fill mediaInfo.0.id, mediaInfo.1.id and mediaInfo.2.id. An
            // empty list adds no media parts.
            for(int i = 0; i < mediaData.Count; i++) 
            {
                // The name joins MediaFile_, the index, the Unix timestamp and an extension taken
                // from the one MIME type shared by all files.
                var mediaFileName = $"MediaFile_{i}_{GenericUtils.GetTimestampUnix()}{MimeType.GetExtensionByMimeType(mediaTypeHeaderValue)}";
                mediaParts.Add(new MediaPart($"{NAME_VAR_MEDIAPART}{i}.id", mediaFileName, mediaData[i], mediaTypeHeaderValue));
            }
            // Posts to the content node with the ISPublishUpload- name and the caller's
            // configuration, and wraps the result in a ContentPublishResponse.
            return new ContentPublishResponse(await PostAsync<PostContent>(request, CONTENT_NODE, mediaParts, NAME_PUBLISH, serviceConfiguration));
        }

        public async Task<ContentPublishResponse> EditPublishContentAsync(EditContentRequest request)
        {
            // Editing uses the GraphQL post without media parts and turns off backend exception
            // handling.
            return new ContentPublishResponse(await PostGraphQLAsync<PostContent>(request,
                CONTENT_NODE, new ServiceConfiguration
                {
                    AvoidBackendExceptionHandling = true
                }));
        }

        public Task<bool> RemoveContentAsync(RemoveContentRequest request)
        {
            return PostAsync<bool>(request, DELETE_CONTENT_NODE);
        }

        public Task<PublishSite> GetSiteLanguages(PublishSiteLanguagesRequest request)
        {
            return PostAsync<PublishSite>(request, SITE_NODE);
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string>() { { SiteHeadersGlobals.Name, SiteId } };

            // The impersonation header is added only when Impersonate is non-empty.
            if (!string.IsNullOrEmpty(Impersonate))
                headers.Add("X-Impersonation-Id", Impersonate);

            return headers;
        }
    }
}
