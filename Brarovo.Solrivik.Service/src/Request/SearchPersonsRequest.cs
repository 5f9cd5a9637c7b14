/*
 * Builds a paged person search. BaseSearchRequest holds Count, Offset and the search text, and
 * this class adds the persons query, which lists contact, location and organisation fields for
 * each match.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class SearchPersonsRequest : BaseSearchRequest
    {
        public override string Query
        {
            get
            {
                // The search text reaches persons as $searchTerms of type PersonSearchInput, whose
                // searchTerms field carries the text; count and offset are required Int! values.
                return @"query($count: Int!,$offset: Int!,$searchTerms: PersonSearchInput)
                                            {
                                              persons(count:$count,offset:$offset,searchTerms: $searchTerms) {
                                                  alias,
                                                  fullName,
                                                  latinName,
                                                  longPhone,
                                                  shortPhone,
                                                  extension,
                                                  freeSet,
                                                  country,
                                                  countryId,
                                                  center,
                                                  dept,
                                                  deptBreadcrumb
                                                  timeZone,
                                                  photoMediaUrl,
                                                  switchBoard,
                                                  employeeId,
                                                  mail,
                                                  userId
                                              }
                                            }";
            }
        }

        /// <summary>
        /// Builds the same shape as BaseSearchRequest.Variables and reads Count and Offset at call
        /// time, so after IncrementPage the next read sends the new offset: for count 25, offsets
        /// go 0, then 25.
        /// </summary>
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
                        searchTerms = this.SearchTerm
                    }
                };
            }
        }

        /// <summary>
        /// Passes all four values to BaseSearchRequest unchanged; total is only stored there.
        /// </summary>
        public SearchPersonsRequest(int total, int count, int offset, String searchTerm) : base(total, count, offset, searchTerm)
        {
        }
    }
}
