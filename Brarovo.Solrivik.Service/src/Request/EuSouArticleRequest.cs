/*
 * Builds a GraphQL query that loads one content item by id together with its structure id, publish
 * date, comment and like counts, whether comments and likes are allowed, and iLike. The fields of
 * its current version are read through "... on" fragments, so each field returns data only when
 * its type matches a fragment, and every fragment asks for path to identify the field. The
 * selection reaches three levels: top-level fields, the fields of a group, and the fields of a
 * group inside a group. Every media item also lists the mimetype of each of its media versions.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class EuSouArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// ContentId is read-only after construction, so one instance always queries the same
        /// content.
        /// </summary>
        public string ContentId { get; }

        /// <summary>
        /// At the top level, text and HTML fields give their value, and media gives images or
        /// videos with id, url, width and height; groups are the only field type that leads deeper.
        /// Inside a group, text, HTML and media are read again, and media may also be a Document,
        /// returned with url and mime types only, with no id, width or height. A group inside a
        /// group is read for image or video media alone, so text, HTML or further groups at that
        /// depth return no data.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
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
                        }";

        /// <summary>
        /// contentId is the only variable and maps to $contentId, declared String!, so ContentId
        /// must not be null.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// The constructor stores the id as given, and Variables reads it on each access.
        /// </summary>
        public EuSouArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
