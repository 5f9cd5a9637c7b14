using System;
using System.Collections.Generic;
using System.Threading;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    /// <summary>
    /// Builds a paged GraphQL query for all contents of the configured project structure, returning
    /// the total element count and each node's priority, languages, categories and version fields.
    /// Variables send the current Count and Offset, and IncrementPage then moves to the next page.
    /// This class never changes MoreLeft or takes Lock itself; both are there for callers to
    /// coordinate paging across calls.
    /// </summary>
    public class BCProjectsRequest :GraphQLRequest
    {
        public string StructureId { get; private set; }

        public int Count { get; set; }

        public int Offset { get; set; }

		/// <summary>
		/// Starts true and nothing here changes it; callers can compare Offset against the returned
		/// totalElements to decide when to clear it.
		/// </summary>
		public bool MoreLeft { get; set; } = true;

        /// <summary>
        /// Lock for prevent Offset changes and request without previous request finish.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Adds one page: with Count 10 and 25 total elements, Offsets 0, 10 and 20 cover
        /// everything. It takes no lock itself.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }

        public override string Query
        {
            get
            {
                // Requests pageInfo.totalElements alongside the nodes, which lets a caller know
                // how many items exist before reading them all.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                            contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            pageInfo{
                              totalElements
                            }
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
                // Member names must match $structureId, $count and $offset in the query text.
                return new { structureId = this.StructureId, count = this.Count.ToString(), offset = this.Offset.ToString() };
            }
        }

        public BCProjectsRequest()
        {
            // Reads projectStructureId from the BoostTheChange configuration; a missing key throws
            // KeyNotFoundException at construction.
            StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStructureId"].ToString();
            // Only the initial page size; Count stays publicly settable, and any change also
            // changes how far IncrementPage jumps.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }
    }
}
