/*
 * Builds a GraphQL query that loads a single content item by its id, reading its current version
 * scope. The only variable is the id passed to the constructor. The selected field tree matches
 * `BoardingLegalContentByCategoryRequest`, but the content is addressed directly instead of
 * through a `nodes` search result.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoardingLegalContentRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        /// <summary>
        /// Top-level content fields are text or image media. Groups may hold text, document media,
        /// or a further group whose children are read only as text. Fields of any other type match
        /// no fragment, so they come back with only their type-independent data. They carry no
        /// `path` or `value`.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
                            publishDate
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldText {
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
                                    ... on ContentFieldGroup {
                                      path
                                      contentFields {
                                        ... on ContentFieldText {
                                          path
                                          value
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
        /// `contentId` is declared `String!`, so a null `ContentId` fails GraphQL variable
        /// validation.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public BoardingLegalContentRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
