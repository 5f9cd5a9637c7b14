/*
 * Queries the signed-in user through the root me field: profile names, photo, last update,
 * business and work unit, organisational units, per-site channels and site activation data.
 * Variables is not overridden here, so only the query text is specific to this request. It differs
 * from OwnGecoUserRequest only in leaving out follower counts.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Utils;

namespace Brarovo.Solrivik.InStories.Service.Request.GecoUser
{
    public class OwnBasicDataGecoUserRequest : GraphQLRequest
    {
        /// <summary>
        /// Left without countFollowers and countFollows, so responses to this query carry no
        /// follower numbers. Other fields match OwnGecoUserRequest, including nested photo and
        /// channel data. For work center and organisational units, each name comes back in two
        /// language forms.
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
