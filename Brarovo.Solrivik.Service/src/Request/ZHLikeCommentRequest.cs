/*
 * Builds a like mutation for a target entity id, sent as entityId inside the LikeInput. Only the
 * id of the new like is read back.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHLikeCommentRequest : GraphQLRequest
    {
        //Constructor
        public ZHLikeCommentRequest(string targetEntityId)
        {
            // The id is stored as given and cannot change after construction, so liking another
            // entity needs a new instance.
            TargetEntityId = targetEntityId;

        }

        public string TargetEntityId { get; }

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
