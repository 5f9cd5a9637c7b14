/*
 * Builds a GraphQL query that fetches one legal content item chosen by both a structure id and a
 * category id, rather than by its own id. The two ids are stored in public properties and read
 * again each time `Variables` is built. The response has the same field shape as
 * `BoardingLegalContentRequest`, wrapped in a `nodes` list.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoardingLegalContentByCategoryRequest : GraphQLRequest
    {
        public string StructureId { get; set; }
        public string CategoryId { get; set; }

        /// <summary>
        /// The query uses `count: 1, offset: 0`, so at most one node comes back: the first match
        /// for the structure and category pair. Top-level fields are text and image media. Group
        /// fields add text, document media and one more nested group level that holds only text.
        /// Media inside groups is selected only as `Document`, so image media inside a group comes
        /// back without id or url.
        /// </summary>
        public override string Query => @"query ($structureId: String!, $categoryId: String!) {
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId, categoryId: $categoryId}) {
                            nodes {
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
                          }
                        }";

        /// <summary>
        /// A new anonymous object is built on every read, so changes to the setters after
        /// construction are sent. Both variables are declared `String!`, so under GraphQL rules a
        /// null value fails variable validation.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            categoryId = CategoryId
        };

        public BoardingLegalContentByCategoryRequest(string structureId, string categoryId)
        {
            // Neither id is checked here. An empty or null value is only caught by the server.
            StructureId = structureId;
            CategoryId = categoryId;
        }
    }
}
