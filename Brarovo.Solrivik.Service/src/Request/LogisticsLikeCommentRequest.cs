/*
 * Builds a GraphQL `like` mutation for a comment or other entity. It passes the entity id as
 * `targetEntityId` inside a `LikeInput` object and asks only for the id of the resulting like.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLikeCommentRequest : GraphQLRequest
    {
        public string TargetEntityId { get; }

        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        public override object Variables => new { like = new { targetEntityId = TargetEntityId } };

        public LogisticsLikeCommentRequest(string targetEntityId)
        {
            TargetEntityId = targetEntityId;
        }
    }
}
