/*
 * Builds a paged advanced-search query across the product tour category and FAQ structures,
 * optionally narrowed by free-text terms. The constructor turns the two configuration ids and the
 * escaped terms into one filter string, sent as $query, and starts at offset 0 with pages of 20.
 * IncrementPage advances Offset, and the next read of Variables sends the new value. Each returned
 * node carries its author, counters, tags, its first comment and typed content fields with media.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ProductTourSearchRequest : GraphQLRequest
    {
        #region Properties

        /// <summary>
        /// The filter expression for contentsAdvancedSearch; it is built once in the constructor
        /// and not changed afterwards.
        /// </summary>
        public String SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query
        {
            get
            {
                // Unlike the other product tour requests, count and offset are variables here, so
                // paging works through Count and Offset. Comments(count: 1, offset: 0) still asks
                // for just one comment per node.
                return @"query ($count: Int, $offset: Int, $query: String) {
                          contentsAdvancedSearch(count: $count, offset: $offset, query: $query) {
                            nodes {
                              id
                              categories{
                                id
                              }
                              structureId
                              author {
                                id
                                username
                                firstName
                                photoMedia {
                                  id
                                  url
                                }
                              }
                              defaultLanguage
                              publishDate
                              createDate
                              countLikes
                              countComments
                              iLike
                              allowsLikes
                              allowsComments
                              tags {
                                id
                                name
                              }
                              comments(count: 1, offset: 0) {
                                value
                                author {
                                  username
                                }
                                tags {
                                  id
                                  name
                                }
                                notifiedUsers {
                                  id
                                  username
                                  isSiteActivated
                                  activatedSitesId
                                }
                              }
                              contentVersionScope {
                                title
                                contentFields {
                                  __typename
                                  ... on IContentField {
                                    path
                                  }
                                  ... on ContentFieldText {
                                    value
                                    path
                                  }
                                  ... on ContentFieldHtml {
                                    value
                                    path
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      __typename
                                      ... on Image {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Video {
                                        url
                                        id
                                        width
                                        height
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
        }

        public override object Variables
        {
            get
            {
                return new
                {
                    count = this.Count,
                    offset = this.Offset,
                    query = this.SubQuery
                };
            }
        }

        #endregion

        public ProductTourSearchRequest(string terms) : base()
        {
            // {"structureId"} interpolates a literal, so the result reads (structureId: '<category
            // id>' OR structureId: '<faq id>'), with the configuration values inserted through
            // their ToString. Missing keys throw KeyNotFoundException during construction. The OR
            // pair is parenthesised so that a later AND applies to both structures.
            this.SubQuery = $"({"structureId"}: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.ProductTour)["categoryStructureId"]}' OR " +
                            $"{"structureId"}: '{((Dictionary<string, object>)ConfigurationFacade.Configuration.ProductTour)["faqStructureid"]}')";

            // When terms fail the IsNotNullOrEmpty check, no terms clause is added and the filter
            // matches all content of both structures.
            if (terms.IsNotNullOrEmpty())
            {
                // Backslashes are doubled before quotes are escaped, so the backslash added in
                // front of each quote is not doubled again. For example, a\b's becomes a\\b\'s
                // inside the single-quoted literal.
                this.SubQuery += " AND terms: '" + terms.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }

            // Pages of 20 starting at the first result; IncrementPage moves Offset by this Count.
            this.Count = 20;
            this.Offset = 0;
        }

        /// <summary>
        /// Adds Count to Offset, so successive calls give offsets 20, 40, 60. The class has no
        /// reset, so a new search needs a new instance.
        /// </summary>
        public void IncrementPage()
        {
            Offset = Offset + Count;
        }
    }
}
