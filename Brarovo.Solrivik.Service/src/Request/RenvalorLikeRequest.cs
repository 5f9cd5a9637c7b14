/*
 * Sends the like mutation with a LikeInput holding only the content id, and asks the server for an
 * id in return.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Likes a content item. The mutation is shared with RenvalorLikeCommentRequest.
    /// </summary>
    public class RenvalorLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// Only contentId is set in the input, where RenvalorLikeCommentRequest sets targetEntityId
        /// instead.
        /// </summary>
        public override object Variables => new
        {
            like = new { contentId = ContentId }
        };

        public RenvalorLikeRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
