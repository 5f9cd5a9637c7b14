/*
 * Defines a GraphQL mutation, changeSiteActivationFromUser, that takes no arguments and asks back
 * for the user's profile. The profile covers photo, names, follower and follow counts, business
 * unit, work center, organizational units, channels per site and the activation fields.
 */
using Brarovo.Solrivik.Comun.Model;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class ActivateUserRequest : GraphQLRequest
    {
        /// <summary>
        /// The mutation has no arguments and this class has no Variables override, so nothing here
        /// picks the user or the site. The reply's isSiteActivated and activatedSitesId fields show
        /// the state after the change.
        /// </summary>
        public override string Query =>

            @"mutation {
                          changeSiteActivationFromUser {
                            photoMedia {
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
                              photoMedia {
                                id
                                url
                              }
                            }
                            isSiteActivated
                            activatedSitesId
                          }
                        }
                        ";
    }
}
