/*
 * Builds a GraphQL query that loads one StradiPeople content item by id with its publish date,
 * comment and like counters, the flags for allowing comments and likes, and the iLike flag. The
 * body comes from contentVersionScope.contentFields, a tree of typed fields in which groups can
 * hold groups. Because GraphQL selections cannot recurse, the query spells out each nesting level.
 * The constructor only stores the id, and Variables sends it as $contentId.
 */
using System;

using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class StradiPeopleArticleRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// The query text is built fresh on every read but never varies, so it can be compared or
        /// cached by content without regard to the instance.
        /// </summary>
        public override string Query
        {
            get
            {
                 // Fields are read at three levels: top-level fields, fields inside a group, and
                 // fields inside a group within a group; anything deeper is not returned. The
                 // first two levels select text, HTML and media. The innermost level selects text,
                 // media and ContentFieldSelector with its selectedOptions, but no HTML.
                 string query = @"query ($contentId: String!) {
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

                return query;
            }
        }
        /// <summary>
        /// The anonymous property contentId must keep the same name as $contentId in Query, since
        /// the variables are matched by name.
        /// </summary>
        public override object Variables { get { return new { contentId = this.ContentId }; } }

        /// <summary>
        /// The id is stored exactly as given, with no check for null or empty. A null id would be
        /// sent into a variable the query declares non-null.
        /// </summary>
        public StradiPeopleArticleRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
