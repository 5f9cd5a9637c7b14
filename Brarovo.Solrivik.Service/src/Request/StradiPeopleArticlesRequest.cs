/*
 * Builds a paged GraphQL content listing for StradiPeople, limited to the two configured article
 * structure ids and optionally to one category. Each node comes with its counters, flags, category
 * and tag names, and a nested tree of content fields. The constructor fixes the structure list,
 * takes Count from the shared page size and starts Offset at 0. IncrementPage moves Offset forward
 * one page, and each later read of Variables asks for the next slice. A public one-slot semaphore
 * travels with each instance.
 */
using System;
using System.Threading;
using System.Linq;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class StradiPeopleArticlesRequest : GraphQLRequest
    {
        /// <summary>
        /// Set once in the constructor to the two configured article structure ids; nothing else in
        /// the class changes it.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Null is allowed here, since $categoryId is a nullable String in the query.
        /// </summary>
        public string CategoryId { get; private set; }
        /// <summary>
        /// Initial and maximum count are both 1, so at most one holder proceeds at a time. This
        /// class never waits on or releases it, so any locking is up to the code that shares the
        /// instance.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        public override string Query
        {
            get
            {
                // $count and $offset are declared Int! here, unlike the search requests, and both
                // are always filled from the non-nullable Count and Offset.
                string query = @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $categoryId: String) {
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
                return query;
            }
        }

        public override object Variables
        {
            // Each name matches a query variable. CategoryId is sent even when null, and
            // StructureListId always holds two ids.
            get { return new { structureListId = this.StructureListId, count = this.Count, offset = this.Offset, categoryId = this.CategoryId }; }
        }

        public StradiPeopleArticlesRequest(string categoryId = null)
        {
            // Each configuration value goes through ToString, so the list holds the ids as strings
            // whatever type configuration keeps them in.
            StructureListId = new string[] { ConfigurationFacade.Configuration.StradiPeople["componentArticleStructureId"].ToString(),
                                             ConfigurationFacade.Configuration.StradiPeople["articleStructureId"].ToString() };

            // Count is also the page step, so a page size of 15 gives offsets 0, 15, 30 after
            // successive IncrementPage calls.
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
            this.CategoryId = categoryId;
        }

        /// <summary>
        /// Offset only ever grows by Count; nothing in this class sets it back to 0.
        /// </summary>
        public void IncrementPage()
        {
            this.Offset += this.Count;
        }
    }
}
