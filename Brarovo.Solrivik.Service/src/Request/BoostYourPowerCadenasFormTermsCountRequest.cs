/*
 * Counts the FORM-type contents one author has in a structure through countContents. structureType
 * is fixed to FORM in the query itself, so only the two ids vary.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasFormTermsCountRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string AuthorId { get; private set; }

        public override string Query => @"query ($authorId: String, $structureId: String) {
                            countContents(searchTerms: {authorId: $authorId, structureId: $structureId, structureType: FORM})
                            }";

        public override object Variables => new
        {
            structureId = StructureId,
            authorId = AuthorId
        };

        /// <summary>
        /// Either id may be null, as Query declares both optional.
        /// </summary>
        public BoostYourPowerCadenasFormTermsCountRequest(string structureId, string authorId)
        {
            StructureId = structureId;
            AuthorId = authorId;
        }
    }
}
