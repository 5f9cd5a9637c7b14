/*
 * Builds a GraphQL query that loads one WeCareYou content item by id, returning its id, version
 * id, title and content fields down to two levels of groups. The field layout mirrors the
 * WeCareYou listing query, except that a group here can hold one more group of text and HTML. The
 * constructor stores the id and Variables sends it as $contentId.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class WeCareYouContentRequest : GraphQLRequest
    {
        public string ContentId { get; private set; }

        public override string Query
        {
            get
            {
                // Top-level media returns image url, height and width, while media inside a group
                // returns documents by id, path and url. An image inside a group or a document at
                // the top level matches no fragment and comes back without those fields. Groups
                // two levels down return only text and HTML.
                string query = @"query ($contentId: String!) {
                          content(id: $contentId) {
                                id
                                contentVersionScope{
                                    id
                                    title
                                    contentFields{
                                        ... on ContentFieldText {
                                            path
                                            value
                                        }
                                        ... on ContentFieldHtml{
                                            path
                                            value
                                        }
                                        ... on ContentFieldMedia {
                                                path
                                                media {
                                                ... on Image {
                                                    url
                                                    height
                                                    width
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
                                                ... on ContentFieldHtml{
                                                    path
                                                    value
                                                }
                                                ... on ContentFieldMedia {
                                                    path
                                                    media {
                                                        ... on Document {
                                                            id
                                                            path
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
                                                        ... on ContentFieldHtml{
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
                return query;
            }
        }

        public override object Variables
        {
            get
            {
                // The property name contentId must match $contentId in Query, since variables are
                // matched by name.
                return new { contentId = this.ContentId };
            }
        }

        /// <summary>
        /// No check is made on the id; null or empty passes straight into the non-null $contentId.
        /// </summary>
        public WeCareYouContentRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
