/*
 * Defines a parameterless GraphQL query on the me root field. It returns that user's id and, for
 * each channelsPerSite entry, the id, name parts, username and photo id and url. There is no
 * Variables override, and the constructor only calls the base constructor.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class OwnGecoUserChannelsRequest : GraphQLRequest
    {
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

        public OwnGecoUserChannelsRequest() : base() { }
    }
}
