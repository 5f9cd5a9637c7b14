/*
 * Builds a GraphQL query that fetches one page by id and returns only its name, type, URL and
 * key/value options. It reads no content fields, unlike InetPageRequest.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class PageRequest : GraphQLRequest
    {
        public string PageId { get; }
        public override string Query => @"query GetPage($pageId: String!) {
                          page(pageId: $pageId) {
                            name
                            pageType
                            url
                            options {
                              key
                              value
                            }
                          }
                        }
                        ";

        /// <summary>
        /// Sends only the id. The query declares it String!, so a null id is rejected by the
        /// server.
        /// </summary>
        public override object Variables => new { pageId = PageId };

        public PageRequest(string pageId)
        {
            PageId = pageId;
        }
    }
}
