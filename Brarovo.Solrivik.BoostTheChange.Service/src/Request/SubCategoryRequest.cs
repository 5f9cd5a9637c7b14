/*
 * Fetches one category by id with its name and its first 20 subcategories sorted by ascending
 * priority. Each subcategory comes with its own subcategory count and translatable names.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class SubCategoryRequest : GraphQLRequest
    {
        public String CategoryId { get; private set; }

        public override String Query
        {
            get
            {
                // The page of 20 and the sort are fixed in the query text, and only the category
                // id varies. A category with more than 20 subcategories therefore returns only the
                // first 20, and countSubcategories on each entry shows how many children that
                // entry has.
                return
                    @"query ($categoryId: String!) {
                          category(id: $categoryId) {
                            name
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
            }
        }

        public override Object Variables
        {
            get
            {
                return new { categoryId = CategoryId };
            }
        }

        #region Constructor

        public SubCategoryRequest(String categoryId) : base()
        {
            this.CategoryId = categoryId;
        }

        #endregion
    }
}
