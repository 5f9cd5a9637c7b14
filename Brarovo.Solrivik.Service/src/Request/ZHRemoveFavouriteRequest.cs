/*
 * Builds a mutation, named removeFav, that removes a favourite by the entity id it points to.
 * removeFavouriteByEntityId returns a plain value, so the mutation has no selection set. $entityId
 * is String!, so a null id is rejected.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHRemoveFavouriteRequest : GraphQLRequest
    {
        public string EntityId { get; private set; }

        public override string Query => @"mutation removeFav($entityId: String!) {
                           removeFavouriteByEntityId(entityId: $entityId)
                         }";

        public override object Variables
        {
            get
            {
                return new
                {
                    entityId = EntityId
                };
            }

        }

        public ZHRemoveFavouriteRequest(string entityId)
        {
            EntityId = entityId;
        }

    }
}
