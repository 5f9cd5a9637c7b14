/*
 * Sends a GraphQL mutation that removes the favourite mark for one entity, whose id is fixed at
 * construction and passed as the required $entityId.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{

    public class ZDTRemoveFavouriteRequest : GraphQLRequest
    {

        public string EntityId { get; private set; }

        public override string Query => @"mutation removeFav($entityId: String!) {
                           removeFavouriteByEntityId(entityId: $entityId)
                         }";

        public override object Variables => new { entityId = EntityId };

        public ZDTRemoveFavouriteRequest(string entityId)
        {
            EntityId = entityId;
        }

    }
}
