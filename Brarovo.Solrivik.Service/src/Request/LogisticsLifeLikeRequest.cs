using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Likes a whole content item. It sends its identifier as contentId inside LikeInput.
    /// </summary>
    public class LogisticsLifeLikeRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the content identifier.
        /// </summary>
        /// <value>
        /// The content identifier.
        /// </value>
        public string
            ContentId
        { get; }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
            Query =>
            @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override object
            Variables =>
            new
            {
                like = new
                {
                    contentId = ContentId
                }
            };

        /// <summary>
        /// Stored as given with no check. The comment-like requests use targetEntityId instead of
        /// this field.
        /// </summary>
        public LogisticsLifeLikeRequest(string contentId) => ContentId = contentId;
    }
}
