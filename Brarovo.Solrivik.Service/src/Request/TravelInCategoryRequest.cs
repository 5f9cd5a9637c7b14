/*
 * Describes a GraphQL query for the subcategories of one category, returning each one's id and
 * name.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInCategoryRequest : GraphQLRequest
    {
        /// <summary>
        /// The subcategory list is fixed at the first 20 from offset 0, so a category with more
        /// subcategories returns only those 20.
        /// </summary>
        private const string query = @"query ($categoryId: String!) {
                          category(id: $categoryId) {
                            subcategories(count: 20, offset: 0) {
                              id
                              name
                            }
                          }
                        }";

        public string CategoryId { get; private set; } 

        public override string Query => query;             

        public override object Variables => new {
            categoryId = CategoryId
        };

        public TravelInCategoryRequest(string categoryId) 
        {
            CategoryId = categoryId;
        }
    }
}
