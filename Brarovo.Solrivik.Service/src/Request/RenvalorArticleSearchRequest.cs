/*
 * Turns a free-text search into an advanced-search expression limited to the configured Renvalor
 * article structure. It then pages through the matches with the configured page size. The
 * constructor builds the expression once, Variables sends it with count and offset, and
 * IncrementPage advances the offset before each following send.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Searches Renvalor articles through the advanced search, newest first, because the results
    /// are sorted by PUBLISH_DATE in descending order.
    /// </summary>
    public class RenvalorArticleSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// Expression text for $query, fixed after construction.
        /// </summary>
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// Nodes carry counters, like state, title, and text, selector, media and group fields.
        /// Inside groups only media is selected, with images and videos giving id, width, height
        /// and mime types.
        /// </summary>
        public override string Query => @"query ($count: Int, $offset: Int, $query: String) {
	                      contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort: {field: PUBLISH_DATE, sortType: DESC}) {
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
                        }";

        /// <summary>
        /// Read on each access, so the current Offset is used at send time.
        /// </summary>
        public override object Variables => new
        {
            count = Count,
            offset = Offset,
            query = SubQuery
        };

        public RenvalorArticleSearchRequest(string searchInpunt)
        {
            // The interpolated literal "structureId" becomes the key, and the configuration value
            // is turned into text by the interpolation. The result reads structureId: 'value'.
            SubQuery = $"{"structureId"}: '{ConfigurationFacade.Configuration.Renvalor["componentArticleStructureId"]}'";
            // For null input the ?. yields null and ?? false skips the terms; otherwise
            // IsNotNullOrEmpty decides whether the terms are added.
            if (searchInpunt?.IsNotNullOrEmpty() ?? false)
            {
                // Example: input "news" extends the filter to "structureId: 'X' AND terms:
                // 'news'". Backslashes and quotes in the input are escaped with a backslash.
                SubQuery += " AND terms: '" + searchInpunt.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }
            // The page size comes from GenericUtils.GetPageSize and stays fixed for this instance.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            // Example: a page size of 20 gives offsets 0, 20, 40 over the newest-first results.
            Offset += Count;
        }
    }
}
