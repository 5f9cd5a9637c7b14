/*
 * Builds a GraphQL addFavourite mutation for one entity id, always with type CONTENT. It asks back
 * the new favourite's id, entity id, user id and type.
 */
namespace Brarovo.Solrivik.Service.Request
{
    using System;
    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.Comun.Utils;

    public class ZHAddFavouriteRequest : GraphQLRequest
    {
        public string EntityId { get; private set; }
        public string Type { get; private set; }

        public override string Query
        {
            get
            {
                string query = @"mutation ($favourite: FavouriteInput!) {
                          addFavourite(favourite: $favourite) {
                            id
                            entityId
                            userId
                            type
                          }
                        }";
                return query;
            }
        }

        public override object Variables
        {
            get
            {
                // entityId and type are nested under favourite so that they fill the single
                // required $favourite input variable.
                return new { favourite = new { entityId = this.EntityId, type = this.Type } };
            }
        }

        public ZHAddFavouriteRequest(string entityId)
        {
            this.EntityId = entityId;
            // Type is fixed here and has a private setter, so every instance adds a CONTENT
            // favourite.
            this.Type = "CONTENT";
        }
    }
}
