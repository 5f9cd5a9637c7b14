/*
 * Builds a paged GraphQL listing of content restricted to two structure ids taken from the Alnonix
 * configuration, optionally narrowed to one category. The constructor fixes the structure ids,
 * category and page size. Variables sends them with the current Offset, and IncrementPage advances
 * Offset so the same instance can be re-sent for the next page. A public semaphore is exposed for
 * callers that share one instance across concurrent tasks.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Threading;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// For each node the query returns id, structure id, publish date, like and comment counters
    /// with their allow flags, the user's iLike and iFavourite flags, category and tag names, and
    /// the field tree. Field groups are read three levels deep. Only media is read at the third
    /// level, and top-level media returns only url and mime types.
    /// </summary>
    public class AlnonixArticlesRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the structure list identifier.
        /// </summary>
        /// <value>
        /// The structure list identifier.
        /// </value>
        public string[]
          StructureListId
        {
            // Holds the component-article id first, then the article id, both read from the
            // Alnonix configuration.
            get;
            // The array is built once in the constructor and never replaced. It is sent as the
            // structureListId list variable.
            private set;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int
          Count
        {
            get;
            // Fixed at construction from the shared page size. It is also the step used by
            // IncrementPage.
            private set;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public int
          Offset
        {
            get;
            // Starts at 0 and only grows through IncrementPage. No method here resets it to the
            // first page.
            private set;
        }

        /// <summary>
        /// Gets the category identifier.
        /// </summary>
        /// <value>
        /// The category identifier.
        /// </value>
        public string
          CategoryId
        {
            get;
            // Stays null when no category is given, and is then sent as a null value for the
            // query's optional categoryId String.
            private set;
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
            Query =>
        @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $categoryId: String) {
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
                      tags {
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
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override object
            Variables =>
            new
            {
                structureListId = StructureListId,
                count = Count,
                offset = Offset,
                categoryId = CategoryId
            };

        /// <summary>
        /// Created with an initial and maximum count of 1, so only one holder can own it at a time.
        /// Nothing in this class waits on it or releases it. Callers that share an instance must
        /// Wait or WaitAsync before touching Offset and call Release afterwards, or other waiters
        /// will block.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Initializes a new instance of the <see cref="AlnonixArticlesRequest"/> class.
        /// </summary>
        /// <param name="categoryId">The category identifier.</param>
        public AlnonixArticlesRequest(string categoryId = null)
        {

            // A missing key in the Alnonix section throws here, before any request is sent.
            StructureListId = new string[]
            {
              ((Dictionary<string, object>)ConfigurationFacade.Configuration.Alnonix)["componentArticleStructureId"].ToString(),
              ((Dictionary<string, object>)ConfigurationFacade.Configuration.Alnonix)["articleStructureId"].ToString()
            };
            // Count takes the page size at construction time. A later change to that setting does
            // not affect an existing instance.
            Count = GenericUtils.GetPageSize();
            // Paging always starts at the first row.
            Offset = 0;
            // Accepts null, which is the default parameter value.
            CategoryId = categoryId;
        }

        /// <summary>
        /// Increments the page.
        /// </summary>
        public void IncrementPage()
        {
            // With a page size of 10, the offsets go 0, 10, 20; each call skips exactly one page
            // of results.
            Offset += Count;
        }
    }
}
