/*
 * Builds a query that returns the number of stores matching a search text, sent as searchTerms
 * inside a StoreSearchInput.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class SearchStoresCountRequest : GraphQLRequest
    {
        #region Properties
        /// <summary>
        /// Has a public setter and the class has no constructor, so the text is assigned after
        /// creation. If it is never set, it stays null and the input carries a null searchTerms.
        /// </summary>
        public String SearchTerm { get; set; }

        public override string Query
        {
            get
            {
                return @"query($searchTerms:StoreSearchInput)
                                        {
                                            countStore(searchTerms:$searchTerms)
                                        }";
            }
        }


        public override object Variables
        {
            get
            {
                return new
                {
                    searchTerms = new
                    {
                        searchTerms = SearchTerm
                    }
                };
            }
        }
        #endregion
    }
}
