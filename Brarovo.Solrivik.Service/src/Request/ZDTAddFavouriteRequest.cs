/*
 * Builds a mutation that adds a favourite for an entity id and reads back the stored favourite's
 * id, entity id, user id and type. Type is set to CONTENT in the constructor and has no public
 * setter, so every instance marks a content item.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTAddFavouriteRequest : GraphQLRequest
    {
        public string EntityId { get; private set; }
        public string Type { get; private set; }

        public override string Query => @"mutation ($favourite: FavouriteInput!) {
                          addFavourite(favourite: $favourite) {
                            id
                            entityId
                            userId
                            type
                          }
                        }";

        public override object Variables
        {
            get
            {
                return new
                {
                    favourite = new
                    {
                        entityId = EntityId,
                        type = Type
                    }
                };
            }
        }

        public ZDTAddFavouriteRequest(string entityId)
        {
            EntityId = entityId;
            Type = "CONTENT";
        }
    }
}
