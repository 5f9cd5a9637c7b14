/*
 * Builds the GraphQL query for one fashion content item by id. It returns the publish date, like
 * and comment counts, whether the current user liked it, and whether likes and comments are
 * allowed. The selection covers text, HTML with CSS, images with their media versions, videos, and
 * content field groups. Inside groups, members are selected only as image or video media.
 * ContentId is read into Variables on every access, so one instance can be pointed at another id
 * by setting ContentId.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionDetailRequest : GraphQLRequest
    {
        /// <summary>
        /// Settable after construction. The next read of Variables uses the new value.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// Inside a ContentFieldGroup only media members are selected, so grouped text or HTML
        /// fields come back without path or value. Both top-level and grouped media ask for Image
        /// and Video only, so Document media is not selected.
        /// </summary>
        public override string Query =>
            @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            publishDate
                            countLikes
                            countComments
                            iLike
                            allowsComments
                            allowsLikes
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
                                  css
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
        /// The key contentId must keep the name of the $contentId variable, which is declared
        /// String!.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// Stores the id as given, without checks.
        /// </summary>
        public FashionDetailRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
