/*
 * Asks the server how many contents match a structure id and an author id. countContents returns a
 * bare number, so the query has no selection set.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHChallengesCountRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string AuthorId { get; private set; }

        /// <summary>
        /// Both variables are declared as nullable String, so null values for either one pass query
        /// validation.
        /// </summary>
        public override string Query => @"query ($authorId: String, $structureId: String) {
                            countContents(searchTerms: {authorId: $authorId, structureId: $structureId})
                            }";

        public override object Variables
        {
            get
            {
                return new
                {
                    structureId = StructureId,
                    authorId = AuthorId
                };
            }
        }

        public ZCHChallengesCountRequest(string structureId, string authorId)
        {
            StructureId = structureId;
            AuthorId = authorId;           
        }


    }
}
