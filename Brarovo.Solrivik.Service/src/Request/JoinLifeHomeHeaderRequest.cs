/*
 * Builds a GraphQL query for one content item by id: its publish date, title and header fields. At
 * the top level it reads plain text fields and groups. A group returns its images with url and
 * size, its text, and one more level of groups. That inner level returns text and media holding
 * Documents with their url and mime types. The id is fixed in the constructor.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeHomeHeaderRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// The allowed media type depends on the depth. At the second level only Image matches, and
        /// at the third only Document does. A video, or an image placed one group deeper, matches
        /// no fragment and returns no media fields. HTML and selector fields have no fragment at
        /// any level.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            publishDate
                            contentVersionScope {
                              id
                              title
                              contentFields {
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
                                        }
                                      }
                                    }
                                    ... on ContentFieldText {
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
                                ... on ContentFieldText {
                                  path
                                  value
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// Sends the id alone as $contentId, which the query declares as String!.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public JoinLifeHomeHeaderRequest(string contentId)
        {
            ContentId = contentId;
        }

    }
}
