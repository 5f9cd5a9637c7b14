/*
 * Builds a GraphQL like mutation for the entity whose id is TargetEntityId, returning the like's
 * id.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasLikeCommentRequest: GraphQLRequest
    {
        public string TargetEntityId { get; }
        
        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// The id is nested under like to form the LikeInput object the mutation takes as $like.
        /// </summary>
        public override object Variables => new
        {
            like = new
            {
                targetEntityId = TargetEntityId
            }
        };

        public BoostYourPowerCadenasLikeCommentRequest(string targetEntityId)
        {
            TargetEntityId = targetEntityId;
        }
    }
}
