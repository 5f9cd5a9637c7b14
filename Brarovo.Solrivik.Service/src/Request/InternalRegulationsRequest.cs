/*
 * Builds a paged GraphQL content listing restricted to the structure id configured under
 * documentStructureId, filtered by category ids and optional tag ids, and sorted by newest publish
 * date. The constructor sets the first page. Calling IncrementPage before each later send moves
 * the offset forward by one page.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class InternalRegulationsRequest : GraphQLRequest
    {
        /// <summary>
        /// The page length, read by IncrementPage. It has a public setter, so a change made between
        /// pages also changes the size of the next step.
        /// </summary>
        public int Count { get; set; }
        public int Offset { get; set; }
        public string StructureId { get; set; }
        /// <summary>
        /// Not defaulted, so null is passed through as given. This is accepted because $categoryIds
        /// is declared as the nullable list [String!].
        /// </summary>
        public List<string> CategoryIds { get; set; }
        public List<string> TagIds { get; set; }

        /// <summary>
        /// Nodes carry categories with parentId, tags, and text or media fields. Media selects only
        /// Image (id, url) and Document (id, path, url). Any other media type comes back with no
        /// fields selected.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryIds: [String!], $tagIds: [String!]) {
                                  contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, categoryIds: $categoryIds, tagIds: $tagIds}, sort:{field:PUBLISH_DATE, sortType:DESC } ) {
                                    nodes {
                                      id
                                      categories {
                                        id
                                        name
                                        parentId
                                      }
                                      tags {
                                        id
                                        name
                                      }
                                      contentVersionScope {
                                        id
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
                                                id
                                                url
                                              }
                                              ... on Document {
                                                id
                                                path
                                                url
                                              }
                                            }
                                          }
                                        }
                                      }
                                    }
                                  }
                                }";

        public override object Variables => new { count = Count, offset = Offset, structureId = StructureId, categoryIds = CategoryIds, tagIds = TagIds };

        public InternalRegulationsRequest(bool IsPageItem, List<string> categoryIds, List<string> tagIds = null)
        {
            // Uses GenericUtils.GetPageSize for page items and a fixed 20 otherwise.
            Count = IsPageItem ? GenericUtils.GetPageSize() : 20;
            Offset = 0;
            // Read from configuration each time a request is constructed. The value's ToString
            // result becomes the $structureId string.
            StructureId = ConfigurationFacade.Configuration.InetWeb["documentStructureId"].ToString();
            CategoryIds = categoryIds;

            // A missing tag list becomes an empty list, so tagIds is never null in Variables.
            TagIds = tagIds == null ? new List<string>() : tagIds;
        }

        public void IncrementPage()
        {
            // Steps by the current Count: with Count 20, Offset goes 0, 20, 40. The instance is
            // changed in place, so send it before incrementing again.
            Offset += Count;
        }
    }
}
