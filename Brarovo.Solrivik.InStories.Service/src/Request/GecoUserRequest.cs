/*
 * Builds the query for one user's full profile by id: photo, employee id, names, follower and
 * follow counts, countries, follow records in both directions and following state, plus business
 * unit, work centre, organizational units, per-site channels and site activation data. The id is
 * the only input and is set once by the constructor, since UserId has no setter.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class GecoUserRequest : GraphQLRequest
    {
        #region Properties
        public string UserId { get; }

        /// <summary>
        /// The selection is wider than the paged user search: it adds the country list, the
        /// organisation fields, the per-site channels and the site activation fields, so a result
        /// from this query carries data the search results do not.
        /// </summary>
        public override string Query => @"query ($userId: String!) {
                          user(id: $userId) {
                            id
                            photoMedia{
                                id
                                url
                            }
                            employeeId
                            username
                            firstName
                            middleName
                            lastName
                            lastUpdated      
                            countFollowers
                            countFollows
                            countryList{ 
                                countryId
                                name
                            }
                            myFollow{
                              id
                              validated
                            }
                            itsFollow{
                              id
                              validated
                            }
                            followingState
                            businessUnit {
                              name
                            }
                            workCenter {
                              nameEng
                              nameEsp
                              originCode
                            }
                            organizationalUnits {
                              nameEng
                              nameEsp
                            }
                            channelsPerSite {
                              id
                              firstName
                              middleName
                              lastName
                              username
                              photoMedia
                              {
                                id
                                url
                              }
                            }
                            isSiteActivated
                            activatedSitesId
                           }
                        }";

        /// <summary>
        /// Named userId to match the $userId variable declared in Query.
        /// </summary>
        public override object Variables =>
            new
            {
                userId = UserId
            };
        #endregion

        #region Constructor
        public GecoUserRequest(string userId)
        {
            UserId = userId;
        }
        #endregion
    }
}
