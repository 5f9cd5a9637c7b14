/*
 * Describes a GraphQL query for header images: content items of the configured TravelIn header
 * structure, returning only the path and url of image fields.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInHeaderRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              contentVersionScope {
                                contentFields {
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
                        ";

        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query => query;

        /// <summary>
        /// Count and Offset are fixed by the constructor and cannot be set from outside, so each
        /// request asks for only the first item.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count,
            offset = Offset
        };

        /// <summary>
        /// The header structure id is looked up in the TravelIn configuration section when the
        /// request is built, under its own key, separate from the article and city keys.
        /// </summary>
        public TravelInHeaderRequest() 
        {            
            StructureId = ConfigurationFacade.Configuration.TravelIn["headerStructureId"].ToString();
            Count = 1;
            Offset = 0;
        }
    }
}
