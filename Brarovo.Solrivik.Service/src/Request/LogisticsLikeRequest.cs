/*
 * Builds the same `like` mutation as `LogisticsLikeCommentRequest`, but the `LikeInput` object
 * carries `contentId` instead of `targetEntityId`. This way it likes a content item, and only the
 * like's id is returned.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        public override object Variables => new { like = new { contentId = ContentId } };

        public LogisticsLikeRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
