/*
 * Builds a GraphQL query for one content item that returns its title and, from its content field
 * groups only, the text values and image URLs. Fields outside groups are returned with no selected
 * data. ContentId is read-only and fixed in the constructor.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionSummaryRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// Text and media are selected only inside ContentFieldGroup. Images ask for url alone, so
        /// their id and path are not returned.
        /// </summary>
        public override string Query =>
            @"query ($contentId: String!) {                        
                          content(id: $contentId) {
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldGroup {
                                  contentFields {
                                    ... on ContentFieldText {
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
                            }
                          }
                        }";

        public override object Variables => new
        {
            contentId = ContentId
        };

        public FashionSummaryRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
