/*
 * Builds a GraphQL like mutation for one content id and asks back only the result's id. The id is
 * nested as like.targetEntityId to fill the single $like input variable, the same shape used for
 * liking a comment.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class StradiPeopleLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }

        public override string Query
        {
            get
            {
                string query = @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

                return query;
            }
        }

        public override object Variables
        {
            get
            {
                return new { like = new { targetEntityId = this.ContentId } };
            }
        }

        public StradiPeopleLikeRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
