/*
 * Builds a GraphQL query that loads one content item by id through its `current` version. It does
 * not use `contentVersionScope` as the other content requests do. Only the content id from the
 * constructor is sent.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class LegalContentRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        /// <summary>
        /// Unlike the other content queries, this one has no group fragments, so group fields
        /// return no children. Media is read only as `Image`, but it includes version metadata:
        /// storage, mime type, version number and creation date.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                              content(id: $contentId) {
                                id
                                current {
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
                                          path
                                          mediaVersions {
                                            diskstore
                                            mimetype
                                            version
                                            createDate
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }";

        /// <summary>
        /// `contentId` is declared `String!`, so a null `ContentId` fails variable validation.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public LegalContentRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
