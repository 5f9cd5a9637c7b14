/*
 * Looks up content in the structure configured as "officialResponseStructureId" that carries the
 * given tags, asking only for id, languages and text fields. The constructor sets Count to 1 and
 * Offset to 0, so by default at most one matching item comes back. All properties have public
 * setters, so a caller may widen the page before Variables is read.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class OfficialResponseRequest : GraphQLRequest
    {
        public String StructureId { get; set; }

        public Int32 Count { get; set; }

        public Int32 Offset { get; set; }

        /// <summary>
        /// Held by reference and sent unchanged as $tagIds.
        /// </summary>
        public List<String> TagIds { get; set; }

        public override String Query
        {

            get
            {
                // No sort is given, so when several items match, the server's default order
                // decides which one fills the single slot.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!, $tagIds: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, tagIds: $tagIds}) {
                            nodes {
                              id
                              languages
                              contentVersionScope {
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
                        ";
            }
        }

        public override Object Variables
        {
            get
            {
                return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    structureId = StructureId,
                    tagIds = TagIds
                };
            }
        }

        #region Constructor

        public OfficialResponseRequest(List<String> tagIds) : base()
        {            
            Count = 1;
            Offset = 0;
            StructureId = ConfigurationFacade.Configuration.BoostTheChange["officialResponseStructureId"].ToString();
            TagIds = tagIds;
        }

        #endregion
    }
}
