/*
 * Pages through the contents of one structure, optionally limited to a category. The constructors
 * fix structure, category and page size, Variables sends them with the current offset, and
 * IncrementPage advances the offset by one page. A public SemaphoreSlim travels with the request
 * for callers that need to serialize use of the shared offset.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using System.Threading;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticlesRequest : GraphQLRequest
    {
        /// <summary>
        /// Sent as the required $structureId; both constructors set it.
        /// </summary>
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// This is optional, and null is passed to the nullable $categoryId.
        /// </summary>
        public string CategoryId { get; private set; }

        public override string Query
        {
            // Beyond text and media, selector fields come back with their selected options. Media
            // may also be documents, with id, path and url.
            get => @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryId: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, categoryId: $categoryId}) {
                            nodes {
                              id
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                 ... on ContentFieldSelector {
                                    path
                                    selectedOptions
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      },
                                      ... on Video {
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Document {
                                        id
                                        path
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
                        }";
        }

        /// <summary>
        /// Read fresh on every access, so the offset includes any IncrementPage calls made before
        /// sending.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count,
            offset = Offset,
            categoryId = CategoryId
        };

        /// <summary>
        /// Its initial and maximum count are both 1, so at most one holder at a time; the class
        /// itself never waits on it or releases it.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The page size is taken from GenericUtils.GetPageSize, and categoryId defaults to null.
        /// </summary>
        public ArticlesRequest(string structureId, string categoryId = null)
        {
            StructureId = structureId;
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CategoryId = categoryId;
        }

        /// <summary>
        /// Uses the given page size instead of the configured one; CategoryId stays null in this
        /// constructor.
        /// </summary>
        public ArticlesRequest(string structureId, int pageSize)
        {
            StructureId = structureId;
            Count = pageSize;
            Offset = 0;
        }

        public void IncrementPage()
        {
            // Example: with pageSize 10, the first request fetches items 0 to 9, and after one
            // call the next fetches 10 to 19.
            Offset += Count;
        }
    }
}
