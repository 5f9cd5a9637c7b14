/*
 * Builds a GraphQL query loading one content item by id with its version title and fields.
 * __typename is requested for every field, so the caller can tell field kinds apart even when no
 * fragment matches. Text and HTML fields return path and value, and media fields return path with
 * an image url only.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class FormContentRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            contentVersionScope {
                              title
                              contentFields {
                                __typename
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
                                      url
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// contentId maps to $contentId, declared String!, so ContentId must not be null.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public FormContentRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
