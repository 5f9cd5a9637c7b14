/*
 * Describes a GraphQL query for a single content item whose id comes from the ZDT configuration
 * section, returning its title and its group fields. Each group holds text fields, images with id,
 * url, width and height, and a nested group of text fields, so the data reaches two group levels
 * deep.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTChannelsRequest : GraphQLRequest
    {
        /// <summary>
        /// Only ContentFieldGroup is selected at the top level, so text or media fields placed
        /// directly on the content item come back without path or value.
        /// </summary>
        private const string query = @"query ($contentId: String!) {
                              content(id: $contentId) {
                                id
                                contentVersionScope {
                                  id
                                  title
                                  contentFields {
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
                                            ... on Image {
                                              id
                                              url
                                              width
                                              height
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

        public string ContentId { get; private set; }

        public override string Query => query;

        /// <summary>
        /// Written as a full getter, but like the expression-bodied forms elsewhere it builds a new
        /// object on each read.
        /// </summary>
        public override object Variables { get { return new { contentId = ContentId }; } }

        /// <summary>
        /// The content id is read once here, under the channelsContentId key; nothing else is
        /// configured.
        /// </summary>
        public ZDTChannelsRequest() 
        {

            ContentId = ConfigurationFacade.Configuration.ZDT["channelsContentId"].ToString();
        }
    }
}
