/*
 * Builds the like mutation for a target entity, such as a comment, by passing its id as
 * targetEntityId inside LikeInput. The response returns only the id.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeLikeCommentRequest : GraphQLRequest
    {
        public string TargetEntityId { get; }
        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// The like object is nested inside an outer object because the mutation takes one $like
        /// input.
        /// </summary>
        public override object Variables => new { like = new { targetEntityId = TargetEntityId } };

        public JoinLifeLikeCommentRequest(string targetEntityId)
        {
            TargetEntityId = targetEntityId;
        }

    }
}
