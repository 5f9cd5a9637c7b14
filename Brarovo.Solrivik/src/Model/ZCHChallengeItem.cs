/*
 * Builds a challenge card from its content. The description and image come from the first content
 * fields whose path matches exactly, and the counters come from the content itself.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One challenge of the challenge home list.
    /// </summary>
    public class ZCHChallengeItem : ObservableObject
    {
        private const string IMAGE_PATH = "image";
        private const string DESCRIPTION_PATH = "description";

        /// <summary>
        /// Only the comment counter has a public setter with notification, so it can change after
        /// construction; likes stay fixed.
        /// </summary>
        private int countComments;

        public string IdChallenge { get; }
        public string Title { get; }
        public string Description { get; }
        public string ImageUrl { get; }
        public int CountLikes { get; }
        public int CountComments
        {
            get => countComments;
            set => SetProperty(ref countComments, value);
        }

        public ZCHChallengeItem(ZCHContent content)
        {
            // A null content leaves every value null or zero.
            if (content == null)
            {
                return;
            }

            IdChallenge = content.ContentId;
            Title = content.Content?.Title;
            CountLikes = content.CountLikes;
            CountComments = content.CountComments;
            var fields = content.Content?.ContentFields;
            Description = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            // Only the first media of the first image field is used, and its url goes through
            // GetGraphQLUrlImage even when it is null.
            ImageUrl = RouterUtils.GetGraphQLUrlImage(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
        }
    }
}
