/*
 * Describes a single GraphQL read that fetches one content item by id, together with its social
 * counters and its typed field tree, in one round trip. The query text is fixed, and Variables
 * carries only contentId, which the query declares as a required String. The only thing that
 * differs between instances is the id given to the constructor, so an instance can be sent again
 * unchanged.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Requests the item's id, structure id and publish date, its comment and like counts with
    /// their allow flags, and the current user's iLike and iFavourite flags. Each field under
    /// contentVersionScope is matched by type: text and HTML return path and value, media returns
    /// an Image, Video or Document with url and mime types, and a group repeats the field list one
    /// level down. Groups are followed two levels deep. Selector fields are read only inside the
    /// second-level group, and Documents in the first-level group return only url and mime types.
    /// </summary>
    public class AlnonixArticleRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the content identifier.
        /// </summary>
        /// <value>
        /// The content identifier.
        /// </value>
        public string
            ContentId
        { get; }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
            Query =>
            @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
                            publishDate
                            countComments
                            allowsComments
                            countLikes
                            allowsLikes
                            iLike
                            iFavourite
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
                contentId = ContentId
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="AlnonixArticleRequest"/> class.
        /// </summary>
        /// <param name="contentId">The content identifier.</param>
        public AlnonixArticleRequest(string contentId) => ContentId = contentId;
    }
}
