/*
 * Loads one challenge content by id, with its author's id, username, first name and photo. It also
 * returns the like and comment counters and flags, and the title, text fields and image fields of
 * its version. Variables passes only the content id.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasChallengeRequest : GraphQLRequest
    {
        /// <summary>
        /// Read-only, so a request always refers to the content it was built with.
        /// </summary>
        public string ContentId { get; }

        public override string Query
        {
            // Only text fields and image media are selected, with image width and height. Video or
            // document media, selector fields and grouped fields are not selected by this query.
            get => @"query ($contentId: String!) {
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
        }

        public override object Variables => new
        {
            contentId = ContentId
        };

        /// <summary>
        /// The id goes to the required $contentId.
        /// </summary>
        public BoostYourPowerCadenasChallengeRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
