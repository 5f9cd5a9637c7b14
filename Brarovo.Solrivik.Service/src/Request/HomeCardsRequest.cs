/*
 * Holds a paged GraphQL query for contents filtered by a structure id. For each node it selects
 * the id, publish date, tag names, title, and text, media and grouped text fields. Count and
 * Offset are mutable paging state: Reset goes back to the first page at the configured page size,
 * and IncrementPage moves Offset forward by one page. Variables reads the current values on every
 * access. A one-slot semaphore is carried with the request for callers to coordinate through.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Threading;
namespace Brarovo.Solrivik.Service.Request
{
    public class HomeCardsRequest : GraphQLRequest
    {
        public string StructureId { get; set; }
        public int Count { get; set; }
        public int Offset { get; set; }
        /// <summary>
        /// Filters by structureId through searchTerms. Per content field it selects text values by
        /// path, image ids, urls, paths and version data, video id, url and size, and text fields
        /// one group level down.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              publishDate
                              tags {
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
                                        path
                                        mediaVersions {
                                          diskstore
                                          mimetype
                                          version
                                          createDate
                                        }
                                      }
                                      ... on Video {
                                        id
                                        url
                                        width
                                        height
                                      }
                                    }
                                  }
                                  ... on ContentFieldGroup {
                                    path
                                    contentFields{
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
        /// <summary>
        /// Evaluated on each read, so it reflects the latest Reset or IncrementPage. Count and
        /// Offset are converted to their decimal strings, for example "20" and "40".
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count.ToString(),
            offset = Offset.ToString()
        };

        /// <summary>
        /// Initial and maximum count of one, so at most one holder at a time. It is a public field
        /// that this class never waits on or releases itself.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Stores the arguments as given. With a count of zero, IncrementPage would leave Offset
        /// unchanged.
        /// </summary>
        public HomeCardsRequest(int count, int offset, string structureId) : base()
        {
            Count = count;
            StructureId = structureId;
            Offset = offset;
        }

        /// <summary>
        /// Starts at the first page, offset 0, with GenericUtils.GetPageSize as the count.
        /// </summary>
        public HomeCardsRequest(string structureId) : this(GenericUtils.GetPageSize(), 0, structureId)
        {
        }

        /// <summary>
        /// Also restores Count, so a count set through the property or the three-argument
        /// constructor is replaced by the configured page size.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// Advances the window by the current Count: with Count 20, successive calls give offsets
        /// 20, 40, 60 after the starting 0. There is no upper bound, so stopping at the last page
        /// is left to whoever calls it.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
