/*
 * Wraps a GraphQL mutation that likes one content item and asks back only the like's id. The
 * content id is fixed at construction and sent as like.contentId.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public override string Query 
        { 
            get; 
        } = @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";
        public override object Variables
            => new
            {
                like = new
                {
                    contentId = ContentId
                }
            };
        public ArticleLikeRequest(string contentId) : base()
        {
            ContentId = contentId;
        }
    }
}
