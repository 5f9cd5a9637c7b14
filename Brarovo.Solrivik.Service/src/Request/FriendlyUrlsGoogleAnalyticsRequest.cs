/*
 * Builds a GraphQL query for one content item by id that reads the text fields of its current
 * version. It selects current rather than contentVersionScope as the other requests do, and any
 * other field type returns with nothing selected.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class FriendlyUrlsGoogleAnalyticsRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        public override string Query =>
          @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            current {
                              contentFields {
                                ... on ContentFieldText {
                                  path
                                  value
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// The key contentId must match the $contentId variable.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId,
        };

        public FriendlyUrlsGoogleAnalyticsRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
