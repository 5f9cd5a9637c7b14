/*
 * Publishes observations, ideas and tags over GraphQL. Creating or editing an observation attaches
 * one media file as a multipart part and posts through PostAsync. Creating or editing an idea uses
 * PostGraphQLAsync. All four hand the pending call to ToPublishResponseAsync, which turns a
 * BackendException into a failed ContentPublishResponse instead of throwing. GetServiceHeaders
 * reads SiteId and Impersonate each time it builds headers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using ServiceConfiguration = Brarovo.Solrivik.Comun.Services.ServiceConfiguration;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class PublishService : BCBaseServiceQL, IPublishService
    {

        public string SiteId { get; set; }
        public string Impersonate { get; set; }

        readonly string CONTENT_NODE = "content";
        readonly string NAME_PUBLISH = "BCPublishUpload-";
        readonly string NAME_PUBLISH_EDITION  = "BCPublishEdition-";

        readonly string TAG_NODE = "tag";
        /// <summary>
        /// Prefix of the multipart part name. Appending 1.id gives
        /// variables.content.version.contentFields.1.mediaInfo.1.id.
        /// </summary>
        readonly string NAME_VAR_MEDIAPART = "variables.content.version.contentFields.1.mediaInfo.";


        public async Task<ContentPublishResponse> AddCreateObservationAsync(CreateObservationRequest request, byte[] mediaData, string mediaTypeHeaderValue, ServiceConfiguration serviceConfiguration)
        {
            IList<MediaPart> mediaParts = new List<MediaPart>();
            // The name holds a literal 1, the Unix timestamp and the extension for the MIME type.
            // With timestamp 1700000000, for example, the name starts with MediaFile_1_1700000000
            // and ends with the extension that MimeType returns.
            var fileName = $"MediaFile_{1}_{GenericUtils.GetTimestampUnix()}{MimeType.GetExtensionByMimeType(mediaTypeHeaderValue)}";
            mediaParts.Add(new MediaPart($"{NAME_VAR_MEDIAPART}{1}.id", fileName, mediaData, mediaTypeHeaderValue));
            // The call starts here but is awaited inside ToPublishResponseAsync, so its
            // BackendException is caught there. NAME_PUBLISH is passed as the string argument.
            return await ToPublishResponseAsync(PostAsync<PostContent>(request, CONTENT_NODE, mediaParts, NAME_PUBLISH, serviceConfiguration));
        }

        public async Task<ContentPublishResponse> AddEditObservationAsync(EditObservationRequest request, byte[] mediaData, string mediaTypeHeaderValue, ServiceConfiguration serviceConfiguration)
        {
            IList<MediaPart> mediaParts = new List<MediaPart>();
            var fileName = $"MediaFile_{1}_{GenericUtils.GetTimestampUnix()}{MimeType.GetExtensionByMimeType(mediaTypeHeaderValue)}";
            mediaParts.Add(new MediaPart($"{NAME_VAR_MEDIAPART}{1}.id", fileName, mediaData, mediaTypeHeaderValue));
            // Differs from the create path only in the request type and in passing
            // NAME_PUBLISH_EDITION.
            return await ToPublishResponseAsync(PostAsync<PostContent>(request, CONTENT_NODE, mediaParts, NAME_PUBLISH_EDITION, serviceConfiguration));
        }

        public async Task<ContentPublishResponse> AddCreateIdeaAsync(BCCreateIdeaRequest request, ServiceConfiguration serviceConfiguration)
        {
            // Ideas carry no media, so they go through PostGraphQLAsync without any media parts.
            return await ToPublishResponseAsync(PostGraphQLAsync<PostContent>(request, CONTENT_NODE, serviceConfiguration));
        }
        
        public async Task<ContentPublishResponse> AddEditIdeaAsync(BCEditIdeaRequest request, ServiceConfiguration serviceConfiguration)
        {
            return await ToPublishResponseAsync(PostGraphQLAsync<PostContent>(request, CONTENT_NODE, serviceConfiguration));
        }

        /// <summary>
        /// A refusal of the server (a coded error, e.g. 1200 for forbidden words) becomes a failed
        /// result.
        /// </summary>
        private async Task<ContentPublishResponse> ToPublishResponseAsync(Task<IGraphQLResponse<PostContent>> call)
        {
            try
            {
                // Only BackendException is caught; any other exception still reaches the caller.
                return new ContentPublishResponse(await call);
            }
            catch (BackendException backendException)
            {
                return new ContentPublishResponse(backendException);
            }
        }

        public async Task<Tags> PublishTagAsync(TagContentRequest request, ServiceConfiguration serviceConfiguration)
        {
            // Tag publishing is not wrapped by ToPublishResponseAsync, so its exceptions reach the
            // caller.
            return await PostAsync<Tags>(request, TAG_NODE, serviceConfiguration);
        }

        protected override global::System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            // SiteId supplies the site name header value here, unlike the fixed value the other
            // services send.
            var headers= new Dictionary<string, string>
            {
                {SiteHeadersGlobals.Name,SiteId }
            };
            // The impersonation header is added only when Impersonate is non-empty; null or empty
            // leaves it out.
            if (!string.IsNullOrEmpty(Impersonate))
                headers.Add("X-Impersonation-Id",Impersonate);
            return headers;

        }
    }
}
