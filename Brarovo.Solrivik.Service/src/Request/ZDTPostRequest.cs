/*
 * Fetches one content by id with its author, publish and create dates, counters, like and
 * favourite flags, tags and two levels of content fields. The id is fixed at construction and is
 * the only variable. The result has the same shape as a ZDTHomeRequest node apart from the first
 * comment, which is not requested here.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTPostRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query
        {
			get
			{
                // Media fields are split into Image, Video and Document through __typename, which
                // is asked on every field and again on media. The IContentField fragment gives
                // path for field types not listed. Inside a group only text is requested, so HTML
                // or media items there come back as empty objects.
                return @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            structureId
                            author {
                              id
                              username
                              firstName
                              photoMedia {
                                id
                                url
                              }
                            }
                            defaultLanguage
                            publishDate
                            createDate
                            countLikes
                            countComments
                            iLike
                            iFavourite
                            allowsLikes
                            allowsComments
                            tags {
                              id
                              name
                            }
                            contentVersionScope {
                              title
                              contentFields {
                                __typename
                                ... on IContentField {
                                  path
                                }
                                ... on ContentFieldText {
                                  value
                                  path
                                }
                                ... on ContentFieldHtml {
                                    path
                                    value
                                }
                                ... on ContentFieldMedia {
                                  __typename
                                  path
                                  media {
                                    __typename
                                    ... on Image {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                    }
                                    ... on Video {
                                        url
                                        id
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
                                  }
                                }
                              }
                            }
                          }
                        }";
            }
        }

		/// <summary>
		/// Built afresh on each read. The name must match $contentId, which is declared String!, so
		/// a null id is refused by the server.
		/// </summary>
		public override object Variables { get => new { contentId = ContentId }; }

		/// <summary>
		/// Stores the id with no check.
		/// </summary>
		public ZDTPostRequest(string contentId)
        {
            ContentId = contentId;
        }
	}
}
