/*
 * Turns a GraphQL response or a BackendException into a publish outcome: success with the returned
 * Feed, or failure with a flag for the forbidden-word error code.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class FeedPublishResponse
    {

        public bool Success { get; }

        public bool ContainsForbiddenWords { get; }

        public Feed Feed { get; }

        public FeedPublishResponse(IGraphQLResponse<Feed> response)
        {
            // Success needs a non-null response, non-null Data and no errors; anything else counts
            // as failure.
            if (response != null && response.Data != null && response.Errors.IsNullOrEmpty())
            {
                Success = true;
                Feed = response.Data;
            }
            else
            {
                Success = false;
                // On failure, the flag is set when any extracted coded error carries the
                // forbidden-word code; Feed stays null here.
                ContainsForbiddenWords = response.ExtractErrors().Any(e => e.IsCodedError && e.Code == CodeError.GECO_FORBIDDEN_WORD_ERROR.ToString());
            }
        }

        public FeedPublishResponse(BackendException backendException)
        {
            Success = false;
            // A null exception or response data makes the comparison false.
            ContainsForbiddenWords = backendException?.ResponseData?.Code == CodeError.GECO_FORBIDDEN_WORD_ERROR.ToString();
        }

        /// <summary>
        /// Lets a response be tested directly as a bool, yielding Success.
        /// </summary>
        public static implicit operator bool(FeedPublishResponse response) => response.Success;

    }
}
