/*
 * Sends a deleteContent mutation for one content id, passed as the required $contentId variable;
 * the query selects no subfields.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class RemovePublishRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        public override string Query => @"mutation ($contentId: String!)
                {
                  deleteContent(contentId: $contentId)
                }";

        public override object Variables => new
        {
            contentId = ContentId
        };

        public RemovePublishRequest(string contentId)
        {
            // Sent unchanged.
            ContentId = contentId;
        }
    }
}
