/*
 * Sends the like mutation for a target entity id, wrapped as { like: { targetEntityId } }, and
 * asks back only the id of the resulting like. It matches ZDTLikeRequest except for the property
 * name.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTLikeCommentRequest : GraphQLRequest
    {
        public string TargetEntityId { get; }

        public override string Query
        {
			get
			{
                return @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";
            }
        }

		public override object Variables { get => new { like = new { targetEntityId = TargetEntityId } }; }


		public ZDTLikeCommentRequest(string targetEntityId)
        {
            TargetEntityId = targetEntityId;
        }
	}
}
