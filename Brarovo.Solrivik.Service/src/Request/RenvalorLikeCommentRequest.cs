using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Likes a comment or answer, named by its entity id. The mutation is the same as
    /// RenvalorLikeRequest.
    /// </summary>
    public class RenvalorLikeCommentRequest : GraphQLRequest
    {
        public string TargetEntityId { get; }

        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// Only targetEntityId is set in LikeInput. That is what makes this a like on a comment
        /// rather than on a content item.
        /// </summary>
        public override object Variables => new
        {
            like = new { targetEntityId = TargetEntityId }
        };

        public RenvalorLikeCommentRequest(string targetEntityId)
        {
            TargetEntityId = targetEntityId;
        }
    }
}
