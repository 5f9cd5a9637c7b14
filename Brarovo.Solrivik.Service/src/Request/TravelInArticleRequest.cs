/*
 * Describes a GraphQL query for one content item by id. It returns the item's publication data,
 * its like and comment counts, the caller's own like flag, and its text, HTML and image fields.
 * Query supplies the fixed text, and Variables binds $contentId from ContentId each time it is
 * read.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInArticleRequest : GraphQLRequest
    {
        private const string query = @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            publishDate
                            countLikes
                            countComments
                            iLike
                            allowsComments
                            allowsLikes
                            structureId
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
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// ContentId has a public setter, so one request can be pointed at another item; Variables
        /// is rebuilt on every read and picks up the new value.
        /// </summary>
        public string ContentId { get; set; }

        public override string Query => query;

        public override object Variables => new { 
            contentId = ContentId 
        };

        /// <summary>
        /// No check is made on contentId; a null value is passed on as the variable.
        /// </summary>
        public TravelInArticleRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
