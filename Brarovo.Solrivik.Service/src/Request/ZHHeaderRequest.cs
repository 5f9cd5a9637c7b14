/*
 * Fetches the image media of the first content in the header structure, whose id is read from
 * configuration when the request is built. Only media fields are selected, each with its url and
 * the mimetypes of its versions. Nothing pages, so every send asks for the same single item.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHHeaderRequest : GraphQLRequest
    {
    
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// Count 1 and offset 0 are literals here, and only $structureId is declared. The Count and
        /// Offset sent in Variables therefore do not affect the result.
        /// </summary>
        public override string Query => @"query ($structureId: String!) {
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        public override object Variables
        {
            get
            {
                return new
                {
                    structureId = StructureId,
                    count = Count,
                    offset = Offset
                };
            }
        }

        public ZHHeaderRequest()
        {
            StructureId = ConfigurationFacade.Configuration.ZH["headerStructureId"].ToString();
            // These values are kept equal to the literals in the query.
            Count = 1;
            Offset = 0;
        }
    }
}
