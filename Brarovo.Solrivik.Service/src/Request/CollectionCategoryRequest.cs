/*
 * Lists up to the first 20 subcategories of one category, each with its id, name and translated
 * name values keyed by locale. There is no paging, so only the category id varies.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class CollectionCategoryRequest : GraphQLRequest
    {
        public string CategoryId { get; private set; }

        public override string Query => @"query ($categoryId: String!) {
                          category(id: $categoryId) {
                            subcategories(count: 20, offset: 0) {
                              id
                              name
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

        public override object Variables => new
        {
            categoryId = CategoryId,
        };
        /// <summary>
        /// The id fills the required $categoryId.
        /// </summary>
        public CollectionCategoryRequest(string categoryId)
        {
            CategoryId = categoryId;
        }
    }
}
