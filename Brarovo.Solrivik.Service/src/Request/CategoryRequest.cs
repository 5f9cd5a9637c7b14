/*
 * Builds a GraphQL query that fetches one category by id, returning its id, name and translatable
 * name. The id given to the constructor is sent as the required $categoryId variable.
 */
namespace Brarovo.Solrivik.Service.Request
{
    using System;

    using Brarovo.Solrivik.Comun.Model;

    public class CategoryRequest : GraphQLRequest
    {
        public string CategoryId { get; private set; }

        public override string Query
        {
            get
            {
                // nameTranslatable returns the default locale plus a list of key/value pairs, one
                // per translation.
                string query = @"query ($categoryId: String!) {
                          category(id: $categoryId) {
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
                        }";
                return query;
            }
        }

        public override object Variables
        {
            // The property name categoryId must stay equal to $categoryId in the query text, or
            // the variable will not be matched.
            get { return new { categoryId = this.CategoryId }; }
        }

        public CategoryRequest(string categoryId)
        {
            this.CategoryId = categoryId;
        }
    }
}
