/*
 * Defines a parameterless GraphQL query on the me root field that reads a broad profile. It covers
 * photo, username, employee id and user type, names, organizational, business unit, work center
 * and enterprise ids, follower and follow counts, internal class, job, region and country id
 * lists, activated sites and app language. There is no Variables override and no constructor, so
 * every instance sends the same text.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class OwnGecoUserRequest : GraphQLRequest
    {
        /// <summary>
        /// countryList uses the alias country: name, so each entry's name arrives under the key
        /// country beside countryId. workCenter and organizationalUnits request both nameEng and
        /// nameEsp rather than a single name.
        /// </summary>
        public override string Query => @"{
                          me {
                            id
                            photoMediaId
                            photoMedia{
                              id
                              url
                            }
                            username
                            employeeId
                            userType
                            firstName
                            middleName
                            lastName
                            organizationalUnitId
                            businessUnitId
                            workCenterType
                            workCenterId
                            enterpriseId
                            lastUpdated
                            countFollowers
                            countFollows
                            internalClassIdList
                            jobIdList
                            regionIdList
                            countryIdList
                            countryList{ 
                                countryId
                                country: name
                            }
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
                            isSiteActivated
                            activatedSitesId
                            appLanguage
                          }}";
    }
}
