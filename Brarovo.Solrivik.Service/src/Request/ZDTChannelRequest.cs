/*
 * Describes a GraphQL query for one user by id, returning the user's id, username, first name, and
 * the id and url of the profile photo.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTChannelRequest : GraphQLRequest
    {
        private const string query = @"query ($id: String!) {
                          user(id: $id)
                          {
                            id
                            photoMedia{
                              id
                              url
                            }
                            username
                            firstName
                           }
                        }";

        public string id { get; private set; }

        public override string Query => query;

        /// <summary>
        /// The anonymous member id takes its value from the property id, so $id receives the
        /// constructor's Id argument.
        /// </summary>
        public override object Variables => new {
            id = id
        };

        public ZDTChannelRequest(string Id) 
        {
            
            id = Id;
        }
    }
}
