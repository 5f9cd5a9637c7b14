/*
 * Builds a GraphQL query for one content item by id. It returns the item's publish date, comment
 * and like counters, whether comments and likes are allowed, whether the current user liked it,
 * and its title and content fields. The selection is three levels deep, and each level asks for
 * different field and media types. The id is fixed in the constructor and sent as $contentId.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeArticleRequest : GraphQLRequest
    {
        public string ContentId { get; }
        /// <summary>
        /// At the top level, text, HTML and media fields are read. There, Image and Video return
        /// only a url, and Document has no fragment. Inside a group, the query reads text,
        /// selectors, and media holding an Image with url, width and height. At this level HTML
        /// fields and videos match no fragment, so they return no data. At the third level, only
        /// text and media holding a Document (url and mime types) are read. Supporting another type
        /// at some depth means adding a fragment at that depth.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            publishDate
                            countComments
                            allowsComments
                            countLikes
                            allowsLikes
                            iLike
                            contentVersionScope {
                              id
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
                                    }
                                    ... on Video {
                                      url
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
                                    ... on ContentFieldSelector {
                                      path
                                      selectedOptions
                                    }
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        ... on Image {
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
                                            ... on Document {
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
                            }
                          }
                        }";

        /// <summary>
        /// Sends only the id. The query takes no paging values because content returns one item.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        /// <summary>
        /// Stores the id without checking it. The query declares String!, so a null id is rejected
        /// by the server.
        /// </summary>
        public JoinLifeArticleRequest(string contentId)
        {
            ContentId = contentId;
        }

    }
}
