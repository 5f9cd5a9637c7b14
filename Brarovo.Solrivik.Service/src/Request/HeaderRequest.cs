/*
 * Fetches a screen header in one round trip. It returns the subcategories of a category, sorted by
 * priority ascending, and the image of the first content in a structure. Both ids are required,
 * and the query fixes its counts and offsets as literals.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class HeaderRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string CategoryId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// Two root fields run in one query. Subcategories are capped at 20 and include
        /// countSubcategories and translated names. The contents field takes a single node and
        /// selects only image URLs from its media fields.
        /// </summary>
        public override string Query => @"query ($structureId: String!, $categoryId: String!) {
                          category(id: $categoryId) {
                            subcategories(count: 20, offset: 0, sort: {field: PRIORITY, sortType: ASC}) {
                              id
                              name
                              countSubcategories
                                 nameTranslatable{
                                        defaultLocale
                                        value{
                                          value
                                          key
                                        }
                                      }
                            }
                          }
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId}) {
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
                        }";

        /// <summary>
        /// The structureId and categoryId entries fill the two required variables declared in
        /// Query.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            categoryId = CategoryId,
            count = Count,
            offset = Offset
        };

        /// <summary>
        /// Count 1 and Offset 0 match the literal count and offset of the contents field.
        /// </summary>
        public HeaderRequest(string structureId, string categoryId)
        {
            StructureId = structureId;
            CategoryId = categoryId;
            Count = 1;
            Offset = 0;
        }
    }
}
