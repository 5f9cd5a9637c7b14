/*
 * Describes a GraphQL query for up to 20 subcategories of one category, sorted by priority
 * ascending. Each subcategory comes with its id, name, priority, and a translatable name given as
 * a default locale and key-value pairs.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHSubcategoriesRequest : GraphQLRequest
    {
        private const string query = @"query ($categoryId: String!) {
                          category(id: $categoryId) {
                            subcategories(count: 20, offset: 0, sort: {field: PRIORITY, sortType: ASC}) {
                              id
                              name
                              priority
                                nameTranslatable{
                                        defaultLocale
                                        value{
                                          value
                                          key
                                        }
                                      }

                            }
                          }
                        }";

        public string CategoryId { get; private set; }

        public override string Query => query;

        public override object Variables => new {
            categoryId = CategoryId
        };

        /// <summary>
        /// categoryId is stored as given and bound to $categoryId; no configuration is read, so the
        /// caller picks the parent category.
        /// </summary>
        public ZHSubcategoriesRequest(string categoryId) 
        {
            CategoryId = categoryId;
        }
    }
}
