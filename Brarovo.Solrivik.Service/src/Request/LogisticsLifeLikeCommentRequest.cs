/*
 * Builds a like mutation whose LikeInput carries a targetEntityId taken from the constructor. Only
 * the new like's id is requested back.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLifeLikeCommentRequest : GraphQLRequest
    {
        public string
          TargetEntityId
        {
            get;
        }

        public override string
          Query =>
            @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        public override object
          Variables =>
            new
            {
                like = new
                {
                    targetEntityId = TargetEntityId
                }
            };

        /// <summary>
        /// The target id is stored unchanged and cannot be altered after construction.
        /// </summary>
        public LogisticsLifeLikeCommentRequest(string targetEntityId) => TargetEntityId = targetEntityId;
    }
}
