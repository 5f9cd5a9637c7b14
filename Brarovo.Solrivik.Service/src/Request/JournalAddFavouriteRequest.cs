/*
 * Builds the mutation that adds an entity to the current user's favourites. The entity id comes
 * from the constructor, and the type is always "CONTENT".
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalAddFavouriteRequest : GraphQLRequest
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

        /// <summary>
        /// The input object holds both entityId and type, inside the single $favourite variable.
        /// </summary>
        public override object Variables => new { favourite = new { entityId = EntityId, type = Type } };

        public JournalAddFavouriteRequest(string entityId)
        {
            EntityId = entityId;
            // Fixed; no constructor sets another type.
            Type = "CONTENT";
        }

    }
}
