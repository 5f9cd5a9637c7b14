/*
 * Describes one paged search over contents of several structures, optionally narrowed by tag and
 * category ids. The constructor fixes the structures, filters and page size, and starts at offset
 * 0. Each read of Variables sends the current Count and Offset, and IncrementPage moves Offset on
 * by one page, so a caller reads Variables, loads a page, then increments. MoreLeft and Lock are
 * state for the caller: one to stop loading, the other to keep page loads from overlapping. Each
 * returned tag also carries how often it appears in observation and idea structures, whose ids
 * come from configuration.
 */
using System;
using System.Threading;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    /// <summary>
    /// Pages through contents from several structures, filtered by tags and categories, and returns
    /// totalElements for the end check.
    /// </summary>
    public class ObservationsRequest : GraphQLRequest
    {
        /// <summary>
        /// Sent as structureListId, the set of structures searched. Only the constructor sets it.
        /// </summary>
        public String[] StructureListId { get; private set; }

        /// <summary>
        /// The page size, and also the step IncrementPage adds. With 0, Offset never moves.
        /// </summary>
        public Int32 Count { get; private set; }

        /// <summary>
        /// Only the constructor and IncrementPage change it.
        /// </summary>
        public Int32 Offset { get; private set; }

        public String[] Tags { get; set; }

        public String[] Categories { get; set; }

        /// <summary>
        /// MoreLeft starts true and is never updated here; the caller sets it when a page shows
        /// there is no more data.
        /// </summary>
        public Boolean MoreLeft { get; set; } = true;

        /// <summary>
        /// A single-slot semaphore that callers can use so only one page load runs at a time;
        /// without it, two loads could both advance Offset.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        public override String Query
        {

            get
            {
                // observationsCount and ideasCount are aliases that let one query call appearances
                // twice on each tag, once for each structure id list. pageInfo.totalElements gives
                // the full match count across all pages.
                return
                    @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $tagIds: [String!], $categoryIds: [String!], $observationStructureId: [String!], $ideaStructureId: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureListId: $structureListId, tagIds: $tagIds, categoryIds: $categoryIds}) {
                            pageInfo{
                              totalElements
                            }
                            nodes {
                              id
                              structureId
                              author {
                                firstName
                                middleName
                                lastName
                                organizationalUnitsList {
                                  name
                                }
                              }
                              defaultLanguage
                              languages
                              publishDate
                              categories {
                                id
                                name
                                parentId
                              }
                              tags {
                                id
                                name
                                observationsCount: appearances(tagSearchInput: {structureIds: $observationStructureId})
                                ideasCount: appearances(tagSearchInput: {structureIds: $ideaStructureId})
                              }
                              contentVersionScope {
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
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                    }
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
                // Count and Offset are sent as text, so Count 10 gives "10". Both structure ids
                // are read from configuration on every access and wrapped in one-element arrays to
                // match the [String!] list types in the query. Tags and Categories may be null,
                // and then their variables are null.
                return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    structureListId = StructureListId,
                    categoryIds = Categories,
                    tagIds = Tags,
                    observationStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString() },
                    ideaStructureId = new string[] { ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString() }
                };
            }

        }

        #region Constructor

        public ObservationsRequest(String[] structureListId, String[] tags, String[] categories = null, Int32? count = null) : base()
        {
            // With no count given, the page size comes from GenericUtils.GetPageSize().
            this.Count = count == null ? GenericUtils.GetPageSize() : count.Value;
            // Every new request starts at the first page.
            Offset = 0;
            StructureListId = structureListId;
            Tags = tags;
            Categories = categories;
        }

        #endregion

        /// <summary>
        /// Moves the offset forward by one page. Example: with Count 10, an Offset of 20 becomes
        /// 30.
        /// </summary>
        public void IncrementPage()
        {
            // Takes no lock of its own; Lock is what keeps two calls from racing over Offset.
            Offset += Count;
        }
    }
}
