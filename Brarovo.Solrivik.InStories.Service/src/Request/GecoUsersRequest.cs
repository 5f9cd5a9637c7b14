/*
 * Builds a paged user search: Count and Offset pick the page and Term is passed as the terms field
 * of the searchTerms argument, returning per user the profile summary, last update, counts and
 * follow state. All three values are fixed at construction, since the setters are private and no
 * method changes them, so each page needs a new instance.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class GecoUsersRequest : GraphQLRequest
    {
        #region Properties
        public string Term { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// $terms has no !, so the query's declaration allows a null Term.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $terms: String) {
                          users(count: $count, offset: $offset, searchTerms: {terms: $terms}) {
                            id
                            employeeId
                            photoMedia{
                                id
                                url
                            }
                            username
                            firstName
                            middleName
                            lastName
                            lastUpdated
                            countFollowers
                            countFollows
                            myFollow{
                              id
                              validated
                            }
                            itsFollow{
                              id
                              validated
                            }
                            followingState
                          }}";

        public override object Variables =>
            new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                terms = Term
            };
        #endregion

        #region Constructors
        public GecoUsersRequest(int count, int offset, string term)
        {
            Count = count;
            Offset = offset;
            Term = term;
        }
        #endregion
    }
}
