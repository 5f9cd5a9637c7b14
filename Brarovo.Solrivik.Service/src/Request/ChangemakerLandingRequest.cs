/*
 * Builds a GraphQL query loading one content item by id with its version id, title and top-level
 * fields, each with its path. Text and HTML fields return their value, and media fields return
 * images or videos with id, url, width and height. No group fragment is selected, so group fields
 * come back without nested data.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ChangemakerLandingRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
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
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    ... on Image {
                                        id
                                        url
                                        width
                                        height
                                    }            
                                    ... on Video{
                                        id
                                        url
                                        width
                                        height
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// The property name contentId must match $contentId, declared String!, so ContentId has to
        /// be non-null.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// The constructor only stores the id; Query is a fixed string and carries no per-request
        /// values.
        /// </summary>
        public ChangemakerLandingRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
