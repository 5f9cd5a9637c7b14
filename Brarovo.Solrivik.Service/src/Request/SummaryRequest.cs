/*
 * Builds a GraphQL query that fetches one content item's version id and title, plus the text
 * values and image urls found inside its top-level field groups. The constructor stores the id,
 * and Variables sends it as the required $contentId.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class SummaryRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query
        {
            get
            {
                // Only fields inside a group are selected. Top-level text or media fields match no
                // fragment and come back without values, groups nested deeper return nothing, and
                // images give url alone, with no size or mime type.
                string query = @"query ($contentId: String!) {                        
                          content(id: $contentId) {
                            contentVersionScope {
                              id
                              title
                              contentFields {
                                ... on ContentFieldGroup {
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
            get { return new { contentId = this.ContentId }; }
        }

        /// <summary>
        /// The id is taken as given; a null id would go into a variable declared non-null.
        /// </summary>
        public SummaryRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
