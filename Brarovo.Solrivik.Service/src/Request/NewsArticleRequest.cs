/*
 * Describes a single GraphQL read of one content item by id. The query text is fixed, and the only
 * variable is contentId, which the query declares as a required String. Unlike the Alnonix article
 * request, this one does not request the iFavourite flag and does request tag names. The instance
 * holds no paging state, so it can be re-sent unchanged to refresh the same item.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Returns the item's id, structure id, publish date, comment and like counters with their
    /// allow flags, iLike, tag names, and the version title and fields. Field lists are matched by
    /// type: text, HTML, selector, media and group. Groups nest to five field levels, and groups at
    /// the fifth level return nothing beyond their type match. Selector fields are read only at the
    /// second and third levels. Documents at those two levels return only url and mime types, while
    /// documents at other levels also return id and path.
    /// </summary>
    public class NewsArticleRequest : GraphQLRequest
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
                                tags
                                {
                                    name
                                }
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
                                        height
                                        width
                                        mediaVersions {
                                            mimetype
                                        }
                                        }
                                        ... on Video {
                                        id
                                        url
                                        height
                                        width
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
                                    ... on ContentFieldHtml {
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
                                        ... on ContentFieldSelector {
                                        path
                                        selectedOptions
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
                                            ... on ContentFieldSelector {
                                            path
                                            selectedOptions
                                            }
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
                                                    ... on Image {
                                                    id
                                                    url
                                                    height
                                                    width
                                                    mediaVersions {
                                                        mimetype
                                                    }
                                                    }
                                                    ... on Video {
                                                    id
                                                    url
                                                    height
                                                    width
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
                                                        ... on Image {
                                                        id
                                                        url
                                                        height
                                                        width
                                                        mediaVersions {
                                                            mimetype
                                                        }
                                                        }
                                                        ... on Video {
                                                        id
                                                        url
                                                        height
                                                        width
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
        /// Initializes a new instance of the <see cref="NewsArticleRequest"/> class.
        /// </summary>
        /// <param name="contentId">The content identifier.</param>
        public NewsArticleRequest(string contentId) => ContentId = contentId;
    }
}
