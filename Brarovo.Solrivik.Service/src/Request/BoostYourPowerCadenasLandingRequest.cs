/*
 * Builds a GraphQL query that loads one content item by id with its current version's id, title
 * and fields. The fields come back as a polymorphic list, so each "... on" fragment selects data
 * only for its own field type, and every fragment asks for path so callers can match a field by
 * it. Top-level fields cover media (images with id and size, videos with size but no id) and text.
 * Group fields are expanded one level into media (images or documents), HTML and text.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasLandingRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// A group nested inside a group matches no fragment at the inner level, so it comes back
        /// without data. HTML is selected only inside groups, so a top-level HTML field returns no
        /// value.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    ... on Image {
                                      id
                                      url
                                      width
                                      height
                                    }
                                    ... on Video {
                                        url
                                        width
                                        height
                                    }
                                    
                                  }
                                }
                                ... on ContentFieldText {
                                  path
                                  value
                                }
                                ... on ContentFieldGroup {
                                  path
                                  contentFields {
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        ... on Image {
                                          id
                                          url
                                          width
                                          height
                                        }
                                        ... on Document {
                                          id
                                          path
                                          url
                                        }
                                      }
                                    }
                                    ... on ContentFieldHtml {
                                      path
                                      value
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
        /// The property name contentId must match $contentId, and because the variable is declared
        /// String! a null ContentId fails GraphQL variable validation.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public BoostYourPowerCadenasLandingRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
