/*
 * Builds the addFavourite GraphQL mutation for a single entity. It wraps the entity id and a type
 * in one favourite input object and asks for the stored id, entityId, userId and type in the
 * response.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class AlnonixAddFavouriteRequest : GraphQLRequest
    {
        public string EntityId { get; private set; }
        public string Type { get; private set; }
        public override string Query =>
          @"mutation ($favourite: FavouriteInput!) {
                          addFavourite(favourite: $favourite) {
                            id
                            entityId
                            userId
                            type
                          }
                        }";

        public override object Variables =>
            new
            {
                favourite = new
                {
                    entityId = this.EntityId,
                    type = this.Type
                }
            };

        public AlnonixAddFavouriteRequest(string entityId)
        {
            this.EntityId = entityId;
            // Every favourite built by this class is tagged CONTENT, because no constructor
            // accepts a different type and the setter is private.
            this.Type = "CONTENT";
        }

    }
}
