/*
 * Builds a GraphQL query for the first content item of a structure whose id comes from the QR
 * configuration section, asking only for the path and value of its text fields.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class QRUrlRequest: GraphQLRequest
    {
        private const string query = @"query ($structureId: String!) {
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {      
                              current {        
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }         
                                }
                              }
                            }
                          }
                        }";
        public string StructureId { get; }

        public override string Query => query;

        public override object Variables => new
        {
            structureId = StructureId
        };

        /// <summary>
        /// The structure id is read once here, so later configuration changes do not reach an
        /// existing request.
        /// </summary>
        public QRUrlRequest()
        {
            
            StructureId = ConfigurationFacade.Configuration.QR["structureId"].ToString();
        }
    }
}
