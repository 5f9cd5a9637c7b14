/*
 * Builds a GraphQL query for the first content of the structure named by the QR entry of the
 * configuration, which is read once in the constructor. It returns that node's id and the text,
 * HTML and image fields of its current version.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class QRRequest : GraphQLRequest
    {
        /// <summary>
        /// Read-only; set once from configuration.
        /// </summary>
        public string StructureId { get; }

        /// <summary>
        /// count 1 and offset 0 are fixed in the query text, so only the first node the server
        /// lists is returned and there are no paging variables.
        /// </summary>
        public override string Query =>
            @"query ($structureId: String!) {
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              current {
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
                                }
                              }
                            }
                          }
                        }";

        public override object Variables => new
        {
            structureId = StructureId,
        };

        public QRRequest()
        {
            StructureId = ConfigurationFacade.Configuration.QR["structureId"].ToString();
        }
    }
}
