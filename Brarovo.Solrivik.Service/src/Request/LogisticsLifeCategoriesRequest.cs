/*
 * Builds a GraphQL query for up to 20 subcategories of one category, ordered by ascending
 * priority, with their translated names. When no category id is given, it falls back to a
 * configured section category.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLifeCategoriesRequest : GraphQLRequest
    {
        public string CategoryId { get; private set; }

        public override string Query => @"query ($categoryId: String!) {
                          category(id: $categoryId) {
                            subcategories(count: 20, offset: 0, sort: {field: PRIORITY, sortType: ASC}) {
                              id
                              name
                              priority
                              countSubcategories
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

        public override object Variables => new { categoryId = CategoryId };

        public LogisticsLifeCategoriesRequest(string categoryId = null)
        {
            // The fallback casts `ConfigurationFacade.Configuration.LogisticsLife` to
            // `Dictionary<string, object>` and reads "sectionCategoryId". If the value is not that
            // dictionary type, the cast throws `InvalidCastException`. If the key is absent, it
            // throws `KeyNotFoundException`. An empty string passed in is kept, because only null
            // triggers the fallback.
            CategoryId = categoryId ?? ((Dictionary<string, object>)ConfigurationFacade.Configuration.LogisticsLife)["sectionCategoryId"].ToString();
        }
    }
}
