/*
 * Fetches one content item by id with its author, its like and comment counters, the current
 * user's like flag, and its title plus its text and image fields. The selection matches the one
 * ZCHChallengesRequest asks for on each list node, so single and list results have the same shape.
 * ContentId is set once in the constructor and is the only variable.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHChallengeRequest : GraphQLRequest
    {
        public string ContentId { get; }

        /// <summary>
        /// Media fields ask only for the Image fragment. Under GraphQL rules, a media item of
        /// another type matches no fragment and comes back as an empty object.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            author {
                                id
                                username
                                firstName
                                photoMedia
                                {
                                    id
                                    url
                                }
                            }
                            publishDate
                            allowsLikes
                            countLikes
                            countComments
                            allowsComments
                            iLike
                            contentVersionScope {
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
                                    url
                                    width
                                    height
                                    }
                                }
                                }
                            }
                        }
                    }
                }";

        public override object Variables
        {
            get
            {
                // contentId is declared String!, so a null ContentId makes the server reject the
                // query before it runs.
                return new
                {
                    contentId = ContentId
                };
            }
        }

        public ZCHChallengeRequest(string contentId)
        {
            ContentId = contentId;
        }

    }
}
