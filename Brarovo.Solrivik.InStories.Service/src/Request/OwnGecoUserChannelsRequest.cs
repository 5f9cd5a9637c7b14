/*
 * Builds a query without variables for the id and per-site channels under the me field, each
 * channel with names, username and photo.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class OwnGecoUserChannelsRequest : GraphQLRequest
    {
        /// <summary>
        /// Declares no variables, and the class supplies none.
        /// </summary>
        public override string Query => @"{
                          me {
                            id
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
                          }
                        }";
    }
}
