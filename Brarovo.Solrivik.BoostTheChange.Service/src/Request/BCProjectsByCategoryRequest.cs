/*
 * Builds a paged GraphQL query for contents of the configured project structure within one
 * category, returning each node's priority, languages, categories and version fields. Variables
 * send the current Count and Offset, and IncrementPage then moves to the next page. This class
 * never changes MoreLeft or takes Lock itself; both are there for callers to coordinate paging
 * across calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCProjectsByCategoryRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }

        public string CategoryId { get; private set; }

        public int Count { get; set; }

        public int Offset { get; set; }

		/// <summary>
		/// Starts true; nothing in this class sets it, so a caller has to clear it once a page
		/// comes back short or empty.
		/// </summary>
		public bool MoreLeft { get; set; } = true;

        /// <summary>
        /// Lock for prevent Offset changes and request without previous request finish.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Adds one page: with Count 10, Offset goes 0, 10, 20. It takes no lock itself, so holding
        /// Lock around fetch plus increment keeps each page read once.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }

        public override string Query
        {
            get
            {
                // Unlike BCProjectsRequest this asks for no pageInfo, so the response carries no
                // totalElements and the end of the data shows only as a short page.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, categoryId: $categoryId}) {
                          nodes {
                              id
                              priority
                              languages
                              categories {
                                id
                                name
                                parentId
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
                                              width
                                              height
                                          }
                                      }
                                  }
                                  ... on ContentFieldSelector{
                                        path
                                        selectedOptions
                                    }
                                  ... on ContentFieldGroup {
                                  path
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
                }
            }";
            }
        }

        public override object Variables
        {
            get
            {
                // Member names must match $structureId, $categoryId, $count and $offset in the
                // query text.
                return new { structureId = this.StructureId, categoryId = this.CategoryId, count = this.Count.ToString(), offset = this.Offset.ToString() };
            }
        }

        public BCProjectsByCategoryRequest(string categoryId)
        {
			// Reads projectStructureId from the BoostTheChange configuration; a missing key throws
			// KeyNotFoundException here at construction.
			StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStructureId"].ToString();
            CategoryId = categoryId;
            // Only the initial page size; Count stays publicly settable, and any change also
            // changes how far IncrementPage jumps.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }
    }
}
