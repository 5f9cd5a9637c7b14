/*
 * Sends the like mutation for a content id, passed as targetEntityId inside the LikeInput object.
 * Only the id of the resulting like is returned.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }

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

		public override object Variables { get => new { like = new { targetEntityId = ContentId } }; }

        public ZDTLikeRequest(string contentId)
        {
            ContentId = contentId;
        }
	}
}
