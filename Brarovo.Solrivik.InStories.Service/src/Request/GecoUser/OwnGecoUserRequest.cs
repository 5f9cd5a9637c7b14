/*
 * Queries the signed-in user through the root me field, asking for the full profile: names, photo,
 * last update, follower and follow counts, business unit, work center, organisational units,
 * per-site channels and site activation. Variables is not overridden here. It is the fuller form
 * of OwnBasicDataGecoUserRequest.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Utils;

namespace Brarovo.Solrivik.InStories.Service.Request.GecoUser
{
    public class OwnGecoUserRequest : GraphQLRequest
    {
        /// <summary>
        /// Includes countFollowers and countFollows, the two fields the basic request omits. Each
        /// channel in channelsPerSite is fetched with its own id, photo and names. Both the work
        /// center and the organisational units return their names in two language forms.
        /// </summary>
        public override string Query => @"{
                          me {
                            id
                            photoMedia
                            {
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
                              photoMedia {
                                id
                                url
                              }
                              firstName
                              middleName
                              lastName
                              username
                            }
                            isSiteActivated
                            activatedSitesId
                          }}";
    }
}
