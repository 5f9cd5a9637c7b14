/*
 * Builds the same like mutation for a content item. LikeInput carries contentId instead of the
 * targetEntityId used by JoinLifeLikeCommentRequest.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// Only contentId is set inside $like.
        /// </summary>
        public override object Variables => new { like = new { contentId = ContentId } };

        public JoinLifeLikeRequest(string contentId)
        {
            ContentId = contentId;
        }

    }
}
