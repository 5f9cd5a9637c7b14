/*
 * Lists contents of one structure, page by page, returning each item's id, categories, title, text
 * fields and image urls. The structure id is fixed at construction. `Count` and `Offset` form a
 * 20-item window that only `IncrementPage` moves forward.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticaMenuRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              categories {
                                id
                                name
                              }
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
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
                        }";

        /// <summary>
        /// `count` and `offset` are sent as decimal text. For example, the second page sends "20"
        /// and "20", because `Offset` is then 20.
        /// </summary>
        public override object Variables => new { count = Count + "", offset = Offset + "", structureId = StructureId };

        /// <summary>
        /// `StructureId` is not checked. A null or empty value is passed to the server as is.
        /// </summary>
        public LogisticaMenuRequest(string structureId)
        {
            StructureId = structureId;
            Count = 20;
            Offset = 0;
        }

        /// <summary>
        /// Adds `Count` to `Offset`, so the offset goes 0, 20, 40. Nothing here knows when the
        /// results run out.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
