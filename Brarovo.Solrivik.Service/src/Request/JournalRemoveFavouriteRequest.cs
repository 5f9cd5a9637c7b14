/*
 * Builds a GraphQL mutation that removes the current user's favourite for the given entity id. The
 * id is passed through unchanged as the only variable.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalRemoveFavouriteRequest : GraphQLRequest
    {
        public string EntityId { get; private set; }

        public override string Query => @"mutation removeFav($entityId: String!) {
                           removeFavouriteByEntityId(entityId: $entityId)
                         }";

        public override object Variables => new { entityId = EntityId };

        public JournalRemoveFavouriteRequest(string entityId)
        {
            EntityId = entityId;
        }
    }
}
