/*
 * Lists logistics home contents from up to two structures, optionally narrowed to one category,
 * one page at a time. The constructor fixes which structures and category are used and takes the
 * page size from `GenericUtils.GetPageSize`. `IncrementPage` moves the offset, and `Variables`
 * reads the current state each time it is built. The request also exposes a single-slot `Lock`
 * that callers can hold while paging, so one instance's offset is not advanced by two loads at
 * once.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Linq;
using System.Threading;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsHomeRequest : GraphQLRequest
    {
        /// <summary>
        /// Holds only the non-empty ids from the constructor, so it has zero, one or two entries
        /// and never contains null or an empty string.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string CategoryId { get; private set; }
        /// <summary>
        /// A semaphore with one slot, so at most one holder at a time. Nothing in this class waits
        /// on it or releases it. Callers must pair their own `Wait` or `WaitAsync` with `Release`
        /// around the send-and-`IncrementPage` sequence.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// `$structureListId` and `$categoryId` are nullable, so sending no category leaves the
        /// search unfiltered by category. Top-level fields are text and image or video media.
        /// Groups add text, html and document, image or video media, plus one more group level that
        /// holds only image or video media.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $categoryId: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureListId: $structureListId, categoryId: $categoryId}) {
                            nodes {
                              id
                              structureId
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
                              iFavourite
                              categories {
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
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Video {
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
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
                                      ... on ContentFieldHtml {
                                        path
                                        value
                                      }
                                      ... on ContentFieldMedia {
                                        path
                                        media {
                                          ... on Document {
                                            url
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                          ... on Image {
                                            id
                                            url
                                            width
                                            height
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                          ... on Video {
                                            id
                                            url
                                            width
                                            height
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                        }
                                      }
                                      ... on ContentFieldGroup {
                                        path
                                        contentFields {
                                          ... on ContentFieldMedia {
                                            path
                                            media {
                                              ... on Image {
                                                id
                                                url
                                                width
                                                height
                                                mediaVersions {
                                                  mimetype
                                                }
                                              }
                                              ... on Video {
                                                id
                                                url
                                                width
                                                height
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
                              }
                            }
                          }
                        }
                        ";

        /// <summary>
        /// `count` and `offset` are sent as numbers, and `categoryId` may be null. The object is
        /// rebuilt on each read, so it always has the current `Offset`.
        /// </summary>
        public override object Variables => new
        {
            structureListId = StructureListId,
            count = Count,
            offset = Offset,
            categoryId = CategoryId
        };

        /// <summary>
        /// Drops null or empty ids before storing them. For example, ("S1", null) gives `["S1"]`,
        /// and ("", "") gives an empty array. `categoryId` defaults to null, meaning no category
        /// filter is sent.
        /// </summary>
        public LogisticsHomeRequest(string structureId, string contentPillStructureId, string categoryId = null)
        {
            StructureListId = new[] { structureId, contentPillStructureId }.Where(x => !string.IsNullOrEmpty(x)).ToArray();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CategoryId = categoryId;
        }

        /// <summary>
        /// Adds `Count` to `Offset`. Pair this with the send under `Lock` when several callers
        /// share the instance.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
