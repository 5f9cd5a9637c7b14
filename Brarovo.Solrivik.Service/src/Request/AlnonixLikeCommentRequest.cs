/*
 * Wraps a like mutation whose LikeInput carries only targetEntityId, taken unchanged from the
 * constructor argument, and asks back only the id of the result.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Sends the same like mutation as AlnonixLikeRequest, but it targets an entity id instead of
    /// a content id.
    /// </summary>
    public class AlnonixLikeCommentRequest : GraphQLRequest
    {
        #region Properties
        public String TargetEntityId { get; }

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

        public override object Variables
        {
            get
            {
                // LikeInput is nested under the single $like variable; no contentId is set here,
                // so the input names its target only through targetEntityId.
                return new
                {
                    like = new
                    {
                        targetEntityId = this.TargetEntityId
                    }
                };
            }
        }
        #endregion
        public AlnonixLikeCommentRequest(string targetEntityId) : base()
        {
            this.TargetEntityId = targetEntityId;
        }
    }
}
