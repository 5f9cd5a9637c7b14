/*
 * Counts the contents of a structure created by an author, limited to structures of type FORM. The
 * result is a single number with no selection set.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHFormTermsCountRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public string AuthorId { get; private set; }

        /// <summary>
        /// FORM is an enum literal written into the query, not a variable, so the type filter
        /// cannot be changed through Variables.
        /// </summary>
        public override string Query => @"query ($authorId: String, $structureId: String) {
                            countContents(searchTerms: {authorId: $authorId, structureId: $structureId, structureType: FORM})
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

        public ZCHFormTermsCountRequest(string structureId, string authorId)
        {
            StructureId = structureId;
            AuthorId = authorId;           
        }


    }
}
