/*
 * Builds a GraphQL query that returns countContents, a single count of FORM contents matching a
 * structure id and an author id.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ChangemakerFormTermsCountRequest: GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string AuthorId { get; private set; }

        public override string Query => @"query ($authorId: String, $structureId: String) {
                            countContents(searchTerms: {authorId: $authorId, structureId: $structureId, structureType: FORM})
                            }";

        /// <summary>
        /// Both variables are declared nullable (String), so either value may be null without
        /// failing variable validation.
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            authorId = AuthorId
        };

        public ChangemakerFormTermsCountRequest(string structureId, string authorId)
        {
            StructureId = structureId;
            AuthorId = authorId;
        }
    }
}
