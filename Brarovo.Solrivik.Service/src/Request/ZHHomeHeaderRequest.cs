/*
 * Describes a GraphQL query for the home header text: the path and value of the text fields of the
 * first content item in the structure named by homeHeaderStructureId in the ZH configuration
 * section.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHHomeHeaderRequest : GraphQLRequest
    {
        private const string query = @"query ($structureId: String!) {
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {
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

        public string StructureId { get; }
        public int Count { get; }
        public int Offset { get; }

        public override string Query => query;

        /// <summary>
        /// Count and Offset are sent alongside structureId, while the query text itself fixes count
        /// 1 and offset 0 and declares only $structureId.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count,
            offset = Offset
        };

        public ZHHomeHeaderRequest() 
        {

            StructureId = ConfigurationFacade.Configuration.ZH["homeHeaderStructureId"].ToString();
            Count = 1;
            Offset = 0;
        }
    }
}
