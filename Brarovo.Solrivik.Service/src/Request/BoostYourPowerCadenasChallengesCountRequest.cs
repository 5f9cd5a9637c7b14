/*
 * Asks countContents for the number of contents one author has in a structure. Both variables are
 * nullable in the query, and the result is a single value rather than a list of nodes.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasChallengesCountRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string AuthorId { get; private set; }

        public override string Query => @"query ($authorId: String, $structureId: String) {
                            countContents(searchTerms: {authorId: $authorId, structureId: $structureId})
                            }";

        public override object Variables => new
        {
            structureId = StructureId,
            authorId = AuthorId
        };

        /// <summary>
        /// Either id may be null, since Query declares both as optional String.
        /// </summary>
        public BoostYourPowerCadenasChallengesCountRequest(string structureId, string authorId)
        {
            StructureId = structureId;
            AuthorId = authorId;
        }
    }
}
