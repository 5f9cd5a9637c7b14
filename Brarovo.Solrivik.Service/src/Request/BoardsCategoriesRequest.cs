/*
 * Requests board categories with paging fixed in the query text: the first 10 categories and up to
 * 20 subcategories of each. It overrides no Variables, since the query takes no arguments.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoardsCategoriesRequest : GraphQLRequest
    {
        public override string Query =>
            @"query {
                          categories(count:10, offset:0)
                          {
                            siteId
                            id
                            parentId
                            name
                            description
                             subcategories(count: 20, offset:0)
                            {
                              name
                              id
                            }
                          }
                        } ";
    }
}
