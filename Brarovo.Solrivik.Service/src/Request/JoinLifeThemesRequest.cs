/*
 * Builds a GraphQL content listing for a structure id supplied by the caller. It returns the id
 * and text fields of up to 20 items starting at offset 0. The class has no method that changes
 * Count or Offset, so an instance always asks for that same first block of 20.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeThemesRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Only text fields are selected. Media, HTML and group fields come back with no data.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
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
                        }";

        public override object Variables => new { structureId = StructureId, count = Count, offset = Offset };


        public JoinLifeThemesRequest(string structureId)
        {
            // The structure id is taken from the caller rather than from configuration.
            StructureId = structureId;
            Count = 20;
            Offset = 0;
        }
    }
}
