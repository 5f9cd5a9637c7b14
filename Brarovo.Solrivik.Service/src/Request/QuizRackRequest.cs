/*
 * Builds a query for one content item by id, returning the item id, its version scope id and
 * title, and the path and value of each text or HTML field.
 */
using System;

using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class QuizRackRequest : GraphQLRequest
    {
        #region Properties

        public String ContentId { get; }

        public override string Query
        {
            get
            {
                // Field types other than text and HTML, such as groups or media, match no
                // fragment, so their values are not fetched.
                return @"query ($contentId: String!) {
                    content(id:$contentId) {
                        id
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
                return new
                {
                    contentId = this.ContentId,
                };
            }
        }
        #endregion

        public QuizRackRequest(string contentId) : base()
        {
            // The id is stored as given; nothing checks it for null or empty.
            this.ContentId = contentId;
        }
    }
}
