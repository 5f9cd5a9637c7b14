using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Likes a news content item by sending its id as contentId inside LikeInput.
    /// </summary>
    public class NewsLikeRequest : GraphQLRequest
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
        /// Stored as given with no check.
        /// </summary>
        public NewsLikeRequest(string contentId) => ContentId = contentId;
    }
}
