/*
 * Builds a paged GraphQL listing of news content restricted to two structure ids from the InetWeb
 * configuration, optionally narrowed to one category. The constructor fixes the structure ids,
 * category and page size. Variables sends them with the current Offset, and IncrementPage moves
 * Offset forward so the same instance can be re-sent for the next page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// For each node the query returns id, structure id, publish date, like and comment counters
    /// with their allow flags, iLike, category and tag names, and the field tree. Groups are read
    /// three levels deep, and only media is read at the third level. Top-level videos return size
    /// while top-level images return only url and mime types.
    /// </summary>
    public class NewsArticlesRequest : GraphQLRequest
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
            get;
            // Set once in the constructor, with the global news id first and the local news id
            // second.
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
            // Taken from the shared page size at construction. It is also the step size for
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
            // Starts at 0 and only grows through IncrementPage. No method here returns it to the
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
            // Stays null when no category is given and is sent as a null value for the optional
            // categoryId String.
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
                                  ... on ContentFieldHtml {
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
        /// Initializes a new instance of the <see cref="NewsArticlesRequest"/> class.
        /// </summary>
        /// <param name="categoryId">The category identifier.</param>
        public NewsArticlesRequest(string categoryId = null)
        {

            // Throws before any request exists if the InetWeb section is not a Dictionary<string,
            // object>, if either key is missing, or if a value is null when ToString is called.
            StructureListId = new string[]
            {
              ((Dictionary<string, object>)ConfigurationFacade.Configuration.InetWeb)["globalNewsStructureId"].ToString(),
              ((Dictionary<string, object>)ConfigurationFacade.Configuration.InetWeb)["localNewsStructureId"].ToString()
            };
            // Count reflects the page size at construction time. A later change to that setting
            // does not affect this instance.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            // Accepts null, which is the default parameter value.
            CategoryId = categoryId;
        }

        /// <summary>
        /// Increments the page.
        /// </summary>
        public void IncrementPage()
        {
            // With a page size of 10, successive calls give offsets 10, 20 and 30.
            Offset += Count;
        }
    }
}
