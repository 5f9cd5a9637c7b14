/*
 * Sends the like mutation for one content item, with the content id nested in $like; the reply
 * asks only for the id.
 */
using Brarovo.Solrivik.Comun.Model;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class LikeFeedRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        public override string Query => @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
                          }
                        }";

        /// <summary>
        /// Rebuilt on each read from ContentId, which can still be changed after construction.
        /// </summary>
        public override object Variables => new
        {
            like = new
            {
                contentId = ContentId
            }
        };


        public LikeFeedRequest(string contentId)
        {
            ContentId = contentId;
        }
    }
}
