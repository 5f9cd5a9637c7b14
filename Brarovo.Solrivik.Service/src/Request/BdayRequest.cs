/*
 * Fetches up to the first 20 contents of a structure. From each content it keeps only the video
 * URLs of media fields and the options chosen in selector fields. Count and offset are literals in
 * the query, so only the structure id varies.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BdayRequest : GraphQLRequest
    {
        /// <summary>
        /// Set once by the constructor through the private setter.
        /// </summary>
        public string StructureId { get; private set; }

        public override string Query => @"query ($structureId: String!) {
                          contents(count: 20, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Video {
                                        url
                                      }
                                    }
                                  }
                                ... on ContentFieldSelector {
                                            path
                                            selectedOptions
                                    }
                                }
                              }
                            }
                          }
                        }";

        public override object Variables => new
        {
            structureId = StructureId
        };

        /// <summary>
        /// The id fills the required $structureId. With no paging, at most 20 contents can come
        /// back from this query.
        /// </summary>
        public BdayRequest(string structureId)
        {
            StructureId = structureId;
        }
    }
}
