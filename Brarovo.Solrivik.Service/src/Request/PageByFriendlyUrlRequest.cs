/*
 * Builds a GraphQL query that looks up a page by its friendly URL. It asks for one result at
 * offset 0 and returns the page's name, type, URL and key/value options.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class PageByFriendlyUrlRequest : GraphQLRequest
    {
        public int Count { get; set; }
        public int Offset { get; set; }

        public string FriendlyUrl { get; }

        public override string Query => @"query ($count: Int!, $offset: Int!, $searchTerms: PageSearchTerms) {
                          pages(count: $count, offset: $offset, searchTerms: $searchTerms) {
                            nodes {
                              name
                              pageType
                              url
                              options {
                                key
                                value
                              }
                            }
                          }
                        }
                        ";

        /// <summary>
        /// Count and Offset are sent as strings. The friendly URL is nested inside searchTerms
        /// because the query takes a single PageSearchTerms input.
        /// </summary>
        public override object Variables =>
        new
        {
            count = Count.ToString(),
            offset = Offset.ToString(),
            searchTerms = new { friendlyUrl = FriendlyUrl }
        };

        public PageByFriendlyUrlRequest(string url)
        {
            // Count 1 means that if several pages match, only the first one the server returns is
            // read.
            Count = 1;
            Offset = 0;
            FriendlyUrl = url;
        }
    }
}
