/*
 * Builds a query that counts contents for a fixed list of four structure names and returns a name
 * and a count for each entry.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class SearchContentByStructureRequest : GraphQLRequest
    {
        #region Properties
        public String[] StructureListId { get; }

        public override string Query
        {
            get
            {
                return @"query($structureListId:[String!]){
          countContentsByStructureId(searchTerms: {structureListId:$structureListId}) {
            name
            count
          }}";
            }
        }


        public override object Variables
        {
            get
            {
                return new
                {
                    structureListId = this.StructureListId
                };
            }
        }
        #endregion
        public SearchContentByStructureRequest()
        {
            // The list is fixed at Person, Store, News and Documents, and the property has no
            // setter, so every instance sends the same four names.
            StructureListId = new String[] { "Person", "Store", "News", "Documents" };
        }
    }
}
