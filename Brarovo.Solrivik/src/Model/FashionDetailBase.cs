/*
 * Holds the state shared by the fashion detail pages: content id, titles, date, headline, like and
 * comment counts and flags, and the like icon name. Each property goes through SetProperty when
 * set. Subclasses report their kind through DetailType and fill these fields from an
 * ArticleContent in Reload. The base class has no logic of its own beyond the default like icon.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public abstract class FashionDetailBase : ObservableObject
    {
        #region Fields

        private string idContent;
        /// <summary>
        /// Subclasses set Title from a content field and TitleContent from the content's own Title,
        /// so the two can differ.
        /// </summary>
        private string title, titleContent;
        private int countComments, countLikes;
        /// <summary>
        /// Starts as the unliked icon; the subclasses shown switch it to the red icon in Reload
        /// when IsLike is true.
        /// </summary>
        private string likeImage = "ic_like.png";
        private bool isLike;
        private bool isCommentEnabled;
        private string date;
        private bool isLikesEnabled;
        private string headline;

        #endregion

        #region Properties

        /// <summary>
        /// Each subclass shown returns one fixed value: Icon, News or Trend.
        /// </summary>
        public abstract FashionDetailType DetailType { get; }

        public string IdContent
        {
            get => this.idContent;
            set => SetProperty(ref this.idContent, value);
        }

        public string Title
        {
            get => this.title;
            set => SetProperty(ref this.title, value);
        }

        public string TitleContent
        {
            get => this.titleContent;
            set => SetProperty(ref this.titleContent, value);
        }

        public int CountComments
        {
            get => this.countComments;
            set => SetProperty(ref this.countComments, value);
        }

        public int CountLikes
        {
            get => this.countLikes;
            set => SetProperty(ref this.countLikes, value);
        }

        public string LikeImage
        {
            get => this.likeImage;
            set => SetProperty(ref this.likeImage, value);
        }

        public bool IsLike
        {
            get => this.isLike;
            set => SetProperty(ref this.isLike, value);
        }

        public bool IsCommentEnabled
        {
            get => this.isCommentEnabled;
            set => SetProperty(ref this.isCommentEnabled, value);
        }

        public string Date
        {
            get => this.date;
            set => SetProperty(ref this.date, value);
        }

        public bool IsLikesEnabled
        {
            get => this.isLikesEnabled;
            set => SetProperty(ref this.isLikesEnabled, value);
        }

        public string Headline
        {
            get => this.headline;
            set => SetProperty(ref this.headline, value);
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// The implementations shown return early on null and otherwise overwrite the base fields
        /// from the content. Properties fed by content fields that are missing keep their earlier
        /// values.
        /// </summary>
        public abstract void Reload(ArticleContent fashionContent);

        #endregion
    }
}
