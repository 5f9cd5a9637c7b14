/*
 * Builds a GraphQL query that fetches content of the header structure and returns, for each media
 * field, its path plus the image URL and MIME types. The structure id is read from the Alnonix
 * configuration section when the object is constructed. The Query and Variables properties are
 * then read to form the request.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class AlnonixHeaderRequest : GraphQLRequest
    {
        #region Properties
        public String StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// The count and offset given to contents are written into the query text as 1 and 0, so at
        /// most the first node of the structure comes back. Only $structureId is declared as a
        /// variable. Fields that are not ContentFieldMedia, and media that are not Image, match no
        /// fragment and return without these fields.
        /// </summary>
        public override string Query
        {
            get
            {
                return @"query ($structureId: String!) {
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
            }
        }

        public override object Variables
        {
            get
            {
                // A new anonymous object is built on each read, so it reflects the property values
                // at that moment; its structureId member matches the $structureId declared in
                // Query.
                return new
                {
                    structureId = this.StructureId,
                    count = this.Count,
                    offset = this.Offset
                };
            }
        }
        #endregion

        public AlnonixHeaderRequest() : base()
        {
            // The constructor reads the header structure id from the Alnonix configuration
            // section, which is cast to a string-keyed dictionary; a missing "headerStructureId"
            // key throws here, at construction time, rather than later when the request is sent.
            this.StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.Alnonix)["headerStructureId"].ToString();
            this.Count = 1;
            this.Offset = 0;
        }
    }
}
