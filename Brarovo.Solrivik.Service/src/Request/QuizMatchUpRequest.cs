/*
 * Builds a query that loads one content item by id: its id, the version scope id and title, and
 * its content fields. Top-level HTML and text fields return their path and value. Group fields
 * return nested text fields and media items. Each medium reports its id, path and url, and its
 * GraphQL type name twice, as __typename and under the alias type.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class QuizMatchUpRequest : GraphQLRequest
    {
        #region Properties

        public String ContentId { get; private set; }
        public String ContentVersionId { get; private set; }

        public override string Query
        {
            get
            {
                // Nesting goes only one group deep: a group inside a group matches no fragment
                // here, and HTML fields inside a group are not requested.
                return @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldHtml {
                                  path
                                  value
                                }
                                ... on ContentFieldText {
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
                                    ... on ContentFieldMedia {
                                      path
                                      media {
                                        __typename
                                        type: __typename
                                        ... on Image {
                                          id
                                          path
                                          url
                                        }
                                        ... on Video {
                                          id
                                          path
                                          url
                                        }
                                        ... on Document {
                                          id
                                          path
                                          url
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
                // Only contentId is sent; the id is required, so a null ContentId gives a GraphQL
                // variable error.
                return new
                {
                    contentId = this.ContentId
                };
            }
        }

        #endregion

        public QuizMatchUpRequest(string contentId) : base()
        {
            // The id is stored as given, without checks.
            this.ContentId = contentId;
        }
    }
}
