/*
 * Builds a like mutation that names its target by contentId inside the LikeInput, where the
 * comment like requests send entityId. Only the id of the resulting like is read back.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHLikeRequest : GraphQLRequest
    {
        public string ContentId { get; }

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
                    like = new {
                        contentId = ContentId
                    }
                };
            }
        }

        public ZHLikeRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
