/*
 * Declares the text of a mutation that takes a required ContentInput and returns the resulting
 * content. The response carries the author, dates, counters, like and comment flags, tags and
 * typed content fields. Variables is not overridden here, and the constructor only calls the base
 * constructor.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class RegisterCandidateRequest : GraphQLRequest
    {
        /// <summary>
        /// Takes no arguments and stores no state; the class contributes only the Query text.
        /// </summary>
        public RegisterCandidateRequest()
            : base()
        {
        }

        #region implemented abstract members of GraphQLRequest

        public override string Query
        {
            get
            {
                // The IContentField fragment returns path for every field type, while
                // ContentFieldText adds value, so fields of other types, such as HTML, come back
                // with only path and __typename. Media fragments cover Image and Video; any other
                // medium returns only __typename.
                return @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                             id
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
                                ... on ContentFieldMedia {
                                  path
                                  media {
                                    __typename
                                    ... on Image {
                                        url
                                        id
                                        width
                                        height
                                    }
                                    ... on Video {
                                        url
                                        id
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
        }

        #endregion

    }
}
