/*
 * Uses the same single-content query shape as the article request, but selects only the text and
 * HTML fields of the version scope, with no media or groups. ContentId reaches the server through
 * Variables on every read.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoardEventRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        /// <summary>
        /// No media selection is made, so image and document fields of an event are not returned.
        /// </summary>
        public override string Query =>
          @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            publishDate
                            countComments
                            allowsComments
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldText {
                                  path
                                  value
                                }
                                ... on ContentFieldHtml {
                                  path
                                  value
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// The property name must stay contentId to match the query variable.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId,
        };

        public BoardEventRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
