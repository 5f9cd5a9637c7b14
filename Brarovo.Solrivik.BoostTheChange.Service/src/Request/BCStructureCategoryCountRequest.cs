/*
 * Builds a GraphQL request that counts contents matching one structure id and one category id. The
 * constructor fixes both ids, Query returns the fixed query text, and Variables maps the ids onto
 * its two variables.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCStructureCategoryCountRequest:GraphQLRequest
    {
        public string StructureId { get;private set; }
        public string CategoryId { get; private set; }
        
        public override string Query
        {
            get
            {
                return @"query ($structureId: String!, $categoryId: String!) {
                            countContents(searchTerms: {structureId: $structureId, categoryId: $categoryId}) 
                        }";
            }
        }

        public override object Variables
        {
            get
            {
                // The property names must match the $structureId and $categoryId variables
                // declared in Query, because they are bound by name.
                return new { structureId = StructureId, categoryId = CategoryId } ;
            }
        }

        public BCStructureCategoryCountRequest(string structureId, string categoryId)
        {
            StructureId = structureId;
            CategoryId = categoryId;
        }
    }
}
