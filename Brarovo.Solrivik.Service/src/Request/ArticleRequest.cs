/*
 * Loads one article by content id. Query asks the content field for its publish date, its like and
 * comment counters and flags, and the fields of its current version. Variables supplies the single
 * $contentId the query declares. There is no paging state, so each instance maps to one fixed
 * request.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// This is read-only after construction, so a request object always targets the article it
        /// was built for.
        /// </summary>
        public string ContentId { get; }

        public override string Query {
            // Content fields come back as a union, so each shape is picked with an inline
            // fragment. At the top level these are text, HTML, media (image, video or document)
            // and groups. Inside a group only text, HTML and a nested group are selected, and that
            // nested group selects only media, where images also bring width and height. Selector
            // fields and anything deeper are not selected, so a new field kind in the structure
            // needs a matching fragment here before its values arrive.
            get => @"query ($contentId: String!) {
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
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    ... on Image {
                                      id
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
                                ... on ContentFieldHtml{
                                  path
                                  value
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
                                    ... on ContentFieldGroup {
                                      path
                                      contentFields {
                                        ... on ContentFieldMedia {
                                          path
                                          media {
                                            ... on Image {
                                              url
                                              width
                                              height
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
                              }
                            }
                          }
                        }";
        }

        /// <summary>
        /// This object is rebuilt on every read. The member name contentId must match the
        /// $contentId variable in Query.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// The id is stored without checks; a null or empty value is sent as is, and the String!
        /// non-null rule is left to the server.
        /// </summary>
        public ArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
