/*
 * Builds a GraphQL query loading one content item by id with its version id, title and fields,
 * each identified by path. Top-level fields may be text, HTML or media, where media selects only
 * id and url for images and videos. Group fields expand one level into document media (id, path,
 * url) and text. Any other field type inside a group, including a deeper group, returns no
 * selected data.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ChangemakerChallengeRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// Images and videos are requested without width or height, so code that sizes them from
        /// this response has no dimensions to use.
        /// </summary>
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
                                ... on ContentFieldHtml{
                                  path
                                  value
                                }
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    ... on Image {
                                      id
                                      url
                                    }
                                    ... on Video {
                                      id
                                      url
                                    }
                                  }
                                }
                                ... on ContentFieldGroup {
                                  path
                                  contentFields {
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        ... on Document {
                                          id
                                          path
                                          url
                                        }
                                      }
                                    }
                                    ... on ContentFieldText {
                                      path
                                      value
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// The single variable contentId maps to $contentId, declared String!, so it must not be
        /// null.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// The constructor only stores the id; the query text is fixed and Variables reads
        /// ContentId each time it is accessed.
        /// </summary>
        public ChangemakerChallengeRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
