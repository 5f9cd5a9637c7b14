/*
 * Builds a GraphQL query that returns at most one FORM content for a structure id and author id,
 * the first after sorting by priority ascending, with searchReported set to false. The node
 * carries its id, status, default language, author name parts, reported flag, structure name,
 * current and draft ids and titles, and create, publish and expire dates. It also returns comment
 * and like counts and the translation count.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class GetFormIdUserResponseRequest : GraphQLRequest
    {
        public string StructureId { get; }

        /// <summary>
        /// UserId is sent as the authorId variable.
        /// </summary>
        public string UserId { get; }

        /// <summary>
        /// With count 1 and offset 0, the nodes list holds one entry or none, so callers must
        /// handle an empty list when the author has no matching content.
        /// </summary>
        public override string Query => @"query($structureId: String,$authorId: String)
                    {
                      contents(count: 1, offset: 0, sort: {field: PRIORITY, sortType: ASC}, searchTerms: {structureId: $structureId, authorId: $authorId, searchReported: false, structureType: FORM}) {
                        nodes {
                          id
                          status
                          defaultLanguage
                          author {
                            firstName
                            middleName
                            lastName
                          }
                          reported
                          structureId
                          structure {
                            name
                          }
                          currentId
                          draftId
                          createDate
                          publishDate
                          expireDate
                          countComments
                          countLikes
                          current {
                            id
                            title
                          }
                          draft {
                            id
                            title
                          }
                          translationCount
                        }
                      }
                    }
                    ";

        public override object Variables => new
        {
            structureId = StructureId,
            authorId = UserId
        };

        public GetFormIdUserResponseRequest(string structureId, string userId)
        {
            StructureId = structureId;
            UserId = userId;
        }
    }
}
