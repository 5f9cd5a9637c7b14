/*
 * Builds a post card from a ZDT content. Identity, author, publish age, permissions and counters
 * come from the content itself. The description and the first image come from its fields. The
 * counters have public notifying setters, so they can be changed after construction.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A ZDT post with its counters: the reactions count the comments and the likes together.
    /// </summary>
    public class ZDTPostItem : ObservableObject
    {
        private const string DESCRIPTION_PATH = "description";
        private const string IMAGE_PATH = "image";

        private int countComments;
        private int countLikes;
        private int countReactions;
        private bool iLike;

        public string IdArticle { get; }
        public string TitleContent { get; }
        public string Description { get; }
        public ZDTMediaItem MediaItem { get; }
        public InetGecoUserItem Author { get; }
        public string DateSince { get; }
        public bool AllowsComments { get; }
        public bool AllowsLikes { get; }

        public int CountComments
        {
            get => countComments;
            set => SetProperty(ref countComments, value);
        }

        public int CountLikes
        {
            get => countLikes;
            set => SetProperty(ref countLikes, value);
        }

        public int CountReactions
        {
            get => countReactions;
            set => SetProperty(ref countReactions, value);
        }

        public bool ILike
        {
            get => iLike;
            set => SetProperty(ref iLike, value);
        }

        public ZDTPostItem(ZDTContent post)
        {
            // A null post leaves every value null, zero or false.
            if (post == null)
            {
                return;
            }

            IdArticle = post.ContentId;
            // The content's title is used first; the post's own title is used only when that is
            // null.
            TitleContent = post.Content?.Title ?? post.title;
            AllowsComments = post.AllowsComments;
            AllowsLikes = post.AllowsLikes;
            CountComments = post.CountComments;
            CountLikes = post.CountLikes;
            // Computed once here, so later changes to CountComments or CountLikes do not update
            // it. For 3 comments and 5 likes it starts at 8.
            CountReactions = post.CountComments + post.CountLikes;
            ILike = post.ILike;
            Author = new InetGecoUserItem(post.Author);
            // A missing publish date is replaced by default(DateTime) before GetTimeSince.
            DateSince = post.PublishDate.GetValueOrDefault().GetTimeSince();

            var fields = post.Content?.ContentFields;
            Description = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            var media = fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault();
            if (media != null)
            {
                // The image is flagged as neither a video nor local, so ZDTMediaItem resolves its
                // url with GetGraphQLUrlImage. Without an image field, MediaItem stays null.
                MediaItem = new ZDTMediaItem(media.Url, media.Id, false, false);
            }
        }
    }
}
