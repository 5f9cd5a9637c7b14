/*
 * Builds a mutation that removes a favourite by entity id, passing the constructor's id as the
 * required $entityId string.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class AlnonixRemoveFavouriteRequest : GraphQLRequest
    {
        #region Properties
        public String EntityId { get; private set; }
        public override string Query
        {
            get
            {
                // The mutation selects no subfields, so by GraphQL rules removeFavouriteByEntityId
                // returns a scalar or enum value; the operation is named removeFav.
                return @"mutation removeFav($entityId: String!) {
                           removeFavouriteByEntityId(entityId: $entityId)
                         }";
            }
        }

        public override object Variables
        {
            get
            {
                return new
                {
                    entityId = this.EntityId
                };
            }
        }
        #endregion
        public AlnonixRemoveFavouriteRequest(string entityId) : base()
        {
            this.EntityId = entityId;
        }
    }
}
