/*
 * Builds the query that counts content items matching both a structure id and an author id.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class UserFeedCountRequest : GraphQLRequest
    {
        #region Properties
        public string StructureId { get; private set; }
        public string AuthorId { get; private set; }

        /// <summary>
        /// The $@ string has no interpolation holes; the doubled braces become single braces, so
        /// the text sent is a plain GraphQL query.
        /// </summary>
        public override string Query => $@"query ($structureId: String!, $authorId: String!) {{
                            countContents(searchTerms: {{ structureId: $structureId, authorId: $authorId  }})
                        }}";

        public override object Variables =>
            new
            {
                structureId = StructureId,
                authorId = AuthorId

            };

        #endregion

        #region Constructor
        public UserFeedCountRequest(string structureId, string authorId)
        {
            StructureId = structureId;
            AuthorId = authorId;
        }
        #endregion
    }
}
