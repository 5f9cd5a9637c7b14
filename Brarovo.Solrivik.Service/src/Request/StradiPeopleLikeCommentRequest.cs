/*
 * Builds a GraphQL like mutation for a target entity id and asks back only the created like's id.
 * The id is nested as like.targetEntityId so that it fills the single $like input variable.
 */
namespace Brarovo.Solrivik.Service.Request
{
    using Brarovo.Solrivik.Comun.Model;

    public class StradiPeopleLikeCommentRequest : GraphQLRequest
    {
        public string TargetEntityId { get; }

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
                return new { like = new { targetEntityId = this.TargetEntityId } };
            }
        }

        public StradiPeopleLikeCommentRequest(string targetEntityId)
        {
            this.TargetEntityId = targetEntityId;
        }
    }
}
