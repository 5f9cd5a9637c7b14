/*
 * Builds a GraphQL query for one user looked up by id. It selects the user's photo id and url,
 * names, username, employee id, user type and activated site ids, and hands the constructor's id
 * to Variables under the name the query declares.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class GecoUserRequest : GraphQLRequest
    {
        /// <summary>
        /// Has no setter, so the constructor is the only place the id is set.
        /// </summary>
        public string UserId { get; }
        public override string Query => @"query ($userId: String!) {
                          user(id: $userId) {
                            id
                            photoMedia{
                                id
                                url
                            }
                            employeeId
                            userType
                            username
                            firstName
                            middleName
                            lastName
                            latinName
                            activatedSitesId
                            }
                        }";
        /// <summary>
        /// Built anew on each read, and the member name userId must match $userId in the query
        /// text. UserId must not be null, because the query declares the variable as String!, a
        /// non-null type.
        /// </summary>
        public override object Variables => new
        {
            userId = UserId
        };

        public GecoUserRequest(string userId) => UserId = userId;
    }
}
