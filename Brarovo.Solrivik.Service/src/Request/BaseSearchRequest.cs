/*
 * Holds the shared paging state and search text for searches. Count and Offset select a page, and
 * Variables sends them with the text nested as searchTerms.searchTerms. SearchPersonsRequest and
 * SearchStoresRequest supply the Query text.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BaseSearchRequest : GraphQLRequest
    {
        #region Properties

        public int Count { get; set; }

        public int Offset { get; set; }

        public string SearchTerm { get; }

        /// <summary>
        /// Stored from the constructor but not part of Variables.
        /// </summary>
        public int Total { get; }

        public override object Variables
        {
            get
            {
                return new
                {
                    count = this.Count,
                    offset = this.Offset,
                    searchTerms = new
                    {
                        searchTerms = SearchTerm
                    }
                };
            }
        }


        #endregion

        public BaseSearchRequest(int total, int count, int offset, String searchTerm)
        {
            this.Count = count;
            this.Offset = offset;
            this.Total = total;
            this.SearchTerm = searchTerm;
        }

        /// <summary>
        /// Moves to the next page by adding Count to Offset: with Count 20, offsets go 0, 20, 40. A
        /// Count of 0 leaves Offset unchanged.
        /// </summary>
        public void IncrementPage()
        {
            Offset = Offset + Count;
        }

        /// <summary>
        /// Returns to the first page and keeps Count as it is.
        /// </summary>
        public void ResetPaging()
        {
            Offset = 0;
        }
    }
}
