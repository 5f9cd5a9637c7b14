/*
 * Builds a GraphQL query loading one content item by id with its publish date, version id, title
 * and fields. Only group fields are selected at the top level, so any other top-level field
 * returns no data. Inside each group the query reads text and HTML values, selector choices as
 * selectedOptions, and image media with id, url and size, each identified by path.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ChangemakerStatusRequest : GraphQLRequest
    {
        public string ContentId { get; }
        
        /// <summary>
        /// Groups are expanded a single level, so a group nested in a group returns no fields.
        /// Videos and documents inside a group also return a media object without selected data.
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
                                                ... on ContentFieldText {
                                                path
                                                value
                                                }
                                                ... on ContentFieldSelector
                                              	{
                                                  path
                                                  selectedOptions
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
        /// contentId maps to $contentId, declared String!, so ContentId must not be null.
        /// </summary>
        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// The constructor stores only the id, which every read of Variables passes on unchanged.
        /// </summary>
        public ChangemakerStatusRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
