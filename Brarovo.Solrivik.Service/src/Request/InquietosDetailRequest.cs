/*
 * Builds the GraphQL query for one content item by id. It returns the publish date, like and
 * comment counts, the current user's like flag and the allow flags, plus text, HTML with CSS,
 * images with media versions, videos and content groups. Only text members are selected inside
 * groups, so grouped media come back without path or URL. ContentId is read into Variables on
 * every access.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class InquietosDetailRequest : GraphQLRequest
    {
        /// <summary>
        /// Settable, so one instance can be reused. The next Variables read picks up the new id.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// The query declares $contentId as String!, so Variables must always supply it under that
        /// exact name.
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
                                    ... on ContentFieldText {
                                      path
                                      value
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// Built fresh on each read rather than stored.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// Stores the id as given, without checks.
        /// </summary>
        public InquietosDetailRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
