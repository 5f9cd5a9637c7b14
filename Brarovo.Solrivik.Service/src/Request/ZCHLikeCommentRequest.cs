/*
 * Builds a like mutation for any entity id, sent as entityId inside the LikeInput. Only the id of
 * the new like is read back.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHLikeCommentRequest : GraphQLRequest
    {
        //Constructor
        public ZCHLikeCommentRequest(string targetEntityId)
        {
            TargetEntityId = targetEntityId;

        }

        public string TargetEntityId { get; }

        /// <summary>
        /// ZHLikeCommentRequest sends the same mutation and input, while ZHLikeRequest uses the
        /// same mutation with contentId in place of entityId.
        /// </summary>
        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        public override object Variables
        {
            get
            {
                return new
                {
                    like = new
                    {
                        entityId = TargetEntityId
                    }
                };
            }
        }
    }
}
