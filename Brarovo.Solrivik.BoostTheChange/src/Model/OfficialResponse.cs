/*
 * Holds the one response text and content id shown for a group, read from the first entry of the
 * responses the service returns.
 */
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The official response given to a group of observations.
    /// </summary>
    public class OfficialResponse : ObservableObject
    {
        public const string RESPONSE_PATH = "response";

        private string contentId;
        private string response;

        public string ContentId
        {
            get { return contentId; }
            set { SetProperty(ref contentId, value); }
        }

        public string Response
        {
            get { return response; }
            set { SetProperty(ref response, value); }
        }

        public OfficialResponse()
        {
        }

        /// <summary>
        /// The first response of the group is shown.
        /// </summary>
        public OfficialResponse(BCOfficialResponses officialResponses)
        {
            // A null response set, a null item list or an empty list leaves both ContentId and
            // Response null.
            var officialResponse = officialResponses?.Items?.FirstOrDefault();
            ContentId = officialResponse?.ContentId;
            // Looks for the field whose path is "response" and keeps its first value; a null at
            // any step gives null.
            Response = officialResponse?.Content?.ContentFields?.FirstOrDefault(field => field?.Path == RESPONSE_PATH)?.Value?.FirstOrDefault();
        }
    }
}
