/*
 * Builds a GraphQL query listing FORM contents of one structure, filtered by an author id, and
 * reading only the path and selectedOptions of each node's selector fields. Count and Offset fix
 * the page. The public constructor starts at the first page with the size from
 * GenericUtils.GetPageSize.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ChangemakerChallengesStatusRequest : GraphQLRequest
    {
        public string StructureId { get; }
        public string AuthorId { get; }
        /// <summary>
        /// Both paging values have private setters and only the constructor assigns them, so each
        /// instance asks for the same page.
        /// </summary>
        public int Count { get; private set; }
        public int Offset { get; private set; }
        
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!, $authorId: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, authorId: $authorId,  structureType: FORM}) {
                            nodes {
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldSelector {
                                    path
                                    selectedOptions
                                  }
                                }
                              }
                            }
                          }
                        }";

        public override object Variables => new
        {
            count = Count.ToString(),
            offset = Offset.ToString(),
            structureId = StructureId,
            authorId = AuthorId
        };

        private ChangemakerChallengesStatusRequest(int count, int offset, string structureId, string authorId)
        {
            Count = count;
            Offset = offset;
            StructureId = structureId;
            AuthorId = authorId;
        }

        /// <summary>
        /// Offset 0 selects the first page. $authorId is the only nullable variable, so AuthorId
        /// may be null while StructureId is required.
        /// </summary>
        public ChangemakerChallengesStatusRequest(string structureId, string authorId)
            : this(GenericUtils.GetPageSize(), 0, structureId, authorId)
        {
        }
    }
}
