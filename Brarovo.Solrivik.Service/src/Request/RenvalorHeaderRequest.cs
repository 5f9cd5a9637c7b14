/*
 * Reads the header structure id from configuration once, in the constructor. The query takes only
 * the first content of that structure and selects the image URL and mime types from its media
 * fields.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Fetches the header image of the first content in the Renvalor header structure.
    /// </summary>
    public class RenvalorHeaderRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// The query fixes count 1 and offset 0 itself and declares only $structureId.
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
        /// <summary>
        /// The structureId entry fills $structureId.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count,
            offset = Offset
        };

        public RenvalorHeaderRequest()
        {
            // Stored as a string at construction, so later changes to the configuration do not
            // affect an existing instance.
            StructureId = ConfigurationFacade.Configuration.Renvalor["headerStructureId"].ToString();
            Count = 1;
            Offset = 0;
        }
    }
}
