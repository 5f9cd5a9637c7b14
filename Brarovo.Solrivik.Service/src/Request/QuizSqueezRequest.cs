/*
 * Builds a query for one content item by id that reads only the group fields of its version scope.
 * Inside each top-level group it returns text fields, image media with id, url, size and MIME
 * types, and nested groups whose text fields are returned in turn. Data therefore sits at most two
 * group levels deep.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class QuizSqueezRequest : GraphQLRequest
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor and read-only afterwards, so one instance always queries the
        /// same item.
        /// </summary>
        public String ContentId { get; }

        public override string Query
        {
            get
            {
                // Only ContentFieldGroup matches at the first level, so text, HTML or media fields
                // placed outside a group come back without values; media that are not images
                // return with no fields.
                return @"query ($contentId: String!) {
                            content(id:$contentId) {
                                id
                                contentVersionScope {
                                    id
                                    title
                                    contentFields {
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
                                                        ... on Image {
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
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }";
            }
        }

        public override object Variables
        {
            get
            {
                // Only the required $contentId is sent; the server rejects a null ContentId for a
                // String! variable.
                return new
                {
                    contentId = this.ContentId,
                };
            }
        }
        #endregion

        public QuizSqueezRequest(string contentId) : base()
        {
            this.ContentId = contentId;
        }
    }
}
