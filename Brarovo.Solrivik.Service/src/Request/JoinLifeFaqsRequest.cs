/*
 * Builds a GraphQL query for one content item by id, returning its publish date, title and grouped
 * text. Only ContentFieldGroup has a fragment at the top level, so any top-level field outside a
 * group returns no data. Inside each group, only text and HTML fields return their path and value.
 * Groups nested inside groups are not read.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeFaqsRequest : GraphQLRequest
    {
        public string ContentId { get; }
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
                                    ... on ContentFieldHtml {
                                      path
                                      value
                                    }
                                    
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// Sends only the id. No paging is needed because a single item is returned.
        /// </summary>
        public override object Variables => new { contentId = ContentId };

        public JoinLifeFaqsRequest(string contentId)
        {
            ContentId = contentId;
        }

    }
}
