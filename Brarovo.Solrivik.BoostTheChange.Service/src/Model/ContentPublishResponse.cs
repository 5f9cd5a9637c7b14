/*
 * Turns a GraphQL publish response or a backend exception into Success, the posted Content, and
 * ContainsForbiddenWords, which only failures carrying error code 1200 set; success needs a
 * non-null response with Data and no errors.
 */
using System.Linq;

using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ContentPublishResponse
    {
        public bool Success { get; }
        public bool ContainsForbiddenWords { get; }
        public PostContent Content { get; }

        public ContentPublishResponse(IGraphQLResponse<PostContent> response)
        {
            if (response != null && response.Data != null && response.Errors.IsNullOrEmpty())
            {
                Success = true;
                Content = response.Data;
            }
            else
            {
                Success = false;
                // Only coded errors whose Code equals the string "1200" set the flag, and Content
                // stays null on this path.
                ContainsForbiddenWords = response.ExtractErrors().Any(e => e.IsCodedError && e.Code == 1200.ToString());
            }
        }

        public ContentPublishResponse(BackendException backendException)
        {
            Success = false;
            // The null-conditional chain gives false when the exception or its ResponseData is
            // null, and this constructor never sets Content.
            ContainsForbiddenWords = backendException?.ResponseData?.Code == 1200.ToString();
        }

        public static implicit operator bool(ContentPublishResponse response) => response.Success;
    }
}
