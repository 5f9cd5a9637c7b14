/*
 * Builds the GraphQL query that fetches one board article by content id, with its publish date,
 * comment count, comment permission and the text, HTML, image and grouped document fields of its
 * version scope. The constructor stores the id and Query supplies fixed text. Variables rebuilds
 * the argument object from ContentId on every read, so changing ContentId after construction
 * changes the next request.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoardArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// Bound to $contentId, which the query declares as String!, so a null id sends null for a
        /// non-null GraphQL variable.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// Top-level media selects images only. Inside a ContentFieldGroup, only text fields and
        /// Document media are selected.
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
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    ... on Image {
                                      id
                                      url
                                    }
                                  }
                                }
                                ... on ContentFieldGroup {
                                  path
                                  contentFields {
                                    ... on ContentFieldText {
                                      path
                                      value
                                    }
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
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// The anonymous object's property name contentId must match the $contentId variable
        /// declared in Query.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId,
        };

        public BoardArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
