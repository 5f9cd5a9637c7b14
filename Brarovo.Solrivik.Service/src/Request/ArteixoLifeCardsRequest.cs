/*
 * Builds a paged GraphQL query for content items whose structure id is one of two values read from
 * configuration when the object is created. Each node comes back with its text fields, images with
 * their versions, videos, and field groups nested two levels deep. Count and Offset drive paging:
 * the parameterless constructor starts at offset 0 with the app page size, IncrementPage moves
 * forward one page, and Reset returns to the first page. Variables is rebuilt on every read, so it
 * always carries the current paging state.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Threading;

namespace Brarovo.Solrivik.Service.Request {
    public class ArteixoLifeCardsRequest : GraphQLRequest {

        /// <summary>
        /// Holds the slider id first, then the link id. It is fixed at construction, so a later
        /// configuration change does not reach an existing instance.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; set; }
        public int Offset { get; set; }
        /// <summary>
        /// Groups expand two levels deep, and the inner group asks only for text fields. Media
        /// sitting three levels down is therefore not returned.
        /// </summary>
        public override string Query {
            get; } = @"query ($count: Int!, $offset: Int!, $structureListId: [String!]) {
                        contents(count: $count, offset: $offset, searchTerms: {structureListId: $structureListId}) {
                        nodes {
                            structureId
                            id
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
                        }
                        }
                    }";
        /// <summary>
        /// Count and Offset are sent as decimal strings: Count 20 and Offset 40 become "20" and
        /// "40". The object is built on each access, so reading it after IncrementPage sends the
        /// new offset.
        /// </summary>
        public override object Variables
            => new {
                structureListId = StructureListId,
                count = Count.ToString(),
                offset = Offset.ToString(),
            };

        /// <summary>
        /// Created with an initial and maximum count of 1, so at most one caller holds it between
        /// Wait and Release.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);
        public ArteixoLifeCardsRequest(int count, int offset) : base() {
            // Casts the ArteixoLife configuration value to a string-keyed dictionary. A different
            // type throws InvalidCastException, and a missing key throws KeyNotFoundException.
            StructureListId = new[] {
                ((Dictionary<string, object>)ConfigurationFacade.Configuration.ArteixoLife)["sliderStructureId"].ToString(),
                ((Dictionary<string, object>)ConfigurationFacade.Configuration.ArteixoLife)["linkStructureId"].ToString()
            };
            Count = count;
            Offset = offset;
        }
        /// <summary>
        /// GenericUtils.GetPageSize is read once here. A later change to it is picked up only by
        /// Reset.
        /// </summary>
        public ArteixoLifeCardsRequest() : this(GenericUtils.GetPageSize(), 0) { }
        public void Reset() {
            // Rereads the page size, so Count may differ from the value used at construction.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }
        /// <summary>
        /// Advances by the current Count: with Count 20, successive offsets are 0, 20, 40.
        /// </summary>
        public void IncrementPage() => Offset += Count;
    }
}
